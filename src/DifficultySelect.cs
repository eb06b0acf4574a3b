/*
 * Stores a difficulty level from 0 to 3, set by four button handlers. Each frame it slides obj
 * along x to that slot and tints center with the matching pixel of ConfigDifficulty's bar texture.
 */
using UnityEngine;

public class DifficultySelect : MonoBehaviour
{
    [Range(0, 3)]
    public int difficulty;

    public ConfigDifficulty config;

    public GameObject obj;
    public Material center;
    public void Difficulty0()
    {
        difficulty = 0;
    }
    public void Difficulty1()
    {
        difficulty = 1;
    }
    public void Difficulty2()
    {
        difficulty = 2;
    }
    
    public void Difficulty3()
    {
        difficulty = 3;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps y and z and sets x from the slot. Difficulty 0 puts x at -6.79, and difficulty 3
        // puts it at about 6.785.
        obj.transform.localPosition = Vector3.up * obj.transform.localPosition.y + Vector3.forward * obj.transform.localPosition.z + Vector3.right * (-6.79f + 4.5249996f * difficulty);

        // Reads column difficulty of config.tex, which ConfigDifficulty fills with barColors each
        // frame.
        center.color = config.tex.GetPixel(difficulty, 0);
    }
}
