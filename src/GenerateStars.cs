/*
 * Paints a starfield texture from layered Perlin noise shaped by stars.curve, then asks
 * SpriteFromTex to refresh the stars sprite. It redraws on the first frame and afterwards only
 * while stars.updateIt is set.
 */
using UnityEngine;
public class GenerateStars : MonoBehaviour
{
    public ScriptableStars stars;

    Texture2D oldTex2D;
    SpriteFromTex sprTex;
    
    public Texture2D tex2D;

    Vector2 vec1;
    Vector2 vec2;

    bool updateOnce;

    
    float perlinHeight;
    float perlinDivide;
    Color returnColor;
    float main;
    float divideBy;
    // Start is called before the first frame update
    void Start()
    {
        sprTex = FindObjectOfType<SpriteFromTex>();

        stars.mat.mainTexture = tex2D;
    }

    // Update is called once per frame
    void Update()
    {
        // updateOnce starts false, so the first Update always draws.
        if (updateOnce && !stars.updateIt)
        {
            return;
        }

        tex2D.Resize(stars.xy[0], stars.xy[1]);
        for (int a = 0; a < stars.xy[0]; a++)
        {
            for (int b = 0; b < stars.xy[1]; b++)
            {
                vec1 = Vector2.right * stars.xy[0]/2 + Vector2.up * stars.xy[1]/2;
                vec2 = vec1 + Vector2.right * (a - stars.xy[0]/2) + Vector2.up * (b - stars.xy[1]/2);

                tex2D.SetPixel(a, b, GetColor(a, b));
            }
        }
        tex2D.Apply();
        updateOnce = true;
        sprTex.UpdateStarsSprite();
    }

    /// <summary>
    /// Uses the same amplitude-weighted average as the planet generator. That value is passed
    /// through curve and banded by the thresholds four &lt; three &lt; two &lt; one.
    /// </summary>
    Color GetColor(float x, float y)
    {
        perlinHeight = 0;
        perlinDivide = 0;
        for (int a = 0; a < stars.perlin.Length; a++)
        {
            perlinHeight += stars.perlin[a].amplitude * Mathf.PerlinNoise(stars.perlin[a].offset + x / stars.perlin[a].zoom, stars.perlin[a].offset + y / stars.perlin[a].zoom);
            perlinDivide += stars.perlin[a].amplitude;
        }
        returnColor = Color.white;
        returnColor.r *= (perlinHeight/perlinDivide);
        returnColor.g *= (perlinHeight/perlinDivide);
        returnColor.b *= (perlinHeight/perlinDivide);

        main = returnColor.r;

        float curved = stars.curve.Evaluate(main);

        // Each band blends its two colours by how far curved sits within it. With four 0.2 and
        // three 0.5, a curved value of 0.35 gives t = 0.5 between color4 and color3. Values
        // outside every band keep the gray noise colour.
        if(curved > stars.four && curved <= stars.three)
        {
            returnColor = Color.Lerp(stars.color4, stars.color3, (-stars.four + curved)/(stars.three - stars.four));
        }
        else if(curved > stars.three && curved <= stars.two)
        {
            returnColor = Color.Lerp(stars.color3, stars.color2, (-stars.three + curved)/(stars.two - stars.three));
        }
        else if(curved > stars.two && curved <= stars.one)
        {
            returnColor = Color.Lerp(stars.color2, stars.color1, (-stars.two + curved)/(stars.one - stars.two));
        }

        // The result is faded toward clear by curved itself, so low noise becomes transparent. At
        // 0.25, only a quarter of the colour and alpha remain.
        returnColor = Color.Lerp(Color.clear, returnColor, curved);

        return returnColor;
    }
}
