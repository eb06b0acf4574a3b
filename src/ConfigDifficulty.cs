using UnityEngine;

/// <summary>
/// Turns barColors into a one-row point-filtered texture, one pixel per difficulty, which
/// DifficultySelect samples.
/// </summary>
public class ConfigDifficulty : MonoBehaviour
{
    public Texture2D tex;
    
    public Color[] barColors;

    public Material mat;
    // Start is called before the first frame update
    void Start()
    {
        tex = new Texture2D(1, 1);
        // Point filtering keeps each bar a solid color instead of blending neighbours.
        tex.filterMode = FilterMode.Point;

        mat.mainTexture = tex;
    }

    // Update is called once per frame
    void Update()
    {
        tex.Resize(barColors.Length, 1);

        for (int a = 0; a < barColors.Length; a++)
        {
            tex.SetPixel(a, 0, barColors[a]);
        }
        tex.Apply();
        
    }
}
