/*
 * Reads the attached slider every frame, truncates it to a whole step and writes the matching EMP
 * chance into the scene's LaneObjectsScript. Step n gives n/8, so step 4 gives 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetEMPFrequency : MonoBehaviour
{
    LaneObjectsScript lanes;
    Slider slider;
    int value;
    // Start is called before the first frame update
    void Start()
    {
        lanes = FindObjectOfType<LaneObjectsScript>();
        slider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        value = (int)slider.value;
        // A value such as 2.7 truncates to 2, giving 0.25; steps outside 0 to 4 match no case and
        // leave empChance unchanged.
        switch (value)
        {
            case 0:
                lanes.empChance = 0;
                break;
            case 1:
                lanes.empChance = 1f/ 8;
                break;
            case 2:
                lanes.empChance = 2f / 8;
                break;
            case 3:
                lanes.empChance = 3f / 8;
                break;
            case 4:
                lanes.empChance = 4f / 8;
                break;
        }
    }
}
