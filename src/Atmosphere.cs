/*
 * Each frame, rebuilds a one-pixel-wide vertical gradient texture that fades from color to clear
 * as shaped by curve, and applies it through mat. It then moves and scales the object to the
 * screen middle and extents reported by ScreenProportions, pushed back by zOffset.
 */
using UnityEngine;

public class Atmosphere : MonoBehaviour
{
    public AnimationCurve curve;
    public int resolution;
    Texture2D tex;
    public Material mat;

    ScreenProportions scrprop;
    public float zOffset;
    public Color color;
    public float mult;
    
    
    GeneratePlanet pl;
    Vector3 pos;
    // Start is called before the first frame update
    void Start()
    {
        tex = new Texture2D(1, 1);
        tex.filterMode = FilterMode.Bilinear;

        scrprop = FindObjectOfType<ScreenProportions>();

        mat.mainTexture = tex;
        pl = FindObjectOfType<GeneratePlanet>();
    }

    // Update is called once per frame
    void Update()
    {
        tex.Resize(1, resolution);
        for(int a = 0; a < resolution; a++)
        {
            // The curve is sampled evenly from 0 at the bottom row to 1 at the top. For resolution
            // 5 the samples are 0, 0.25, 0.5, 0.75 and 1.
            tex.SetPixel(0, a, Color.Lerp(color, Color.clear, curve.Evaluate(((float)a)/(resolution - 1))));
        }
        tex.Apply();

        pos = scrprop.worldMid + Vector3.forward * zOffset;
        pos.y = scrprop.worldMid.y;
        transform.position = pos;

        // Width and height follow the world extents times mult. The z scale ends up zero.
        transform.localScale = Vector3.right * scrprop.worldRight.x * mult + Vector3.up * scrprop.worldUp.y * mult;
    }
}
