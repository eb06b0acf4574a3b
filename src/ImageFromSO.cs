/*
 * Builds a round planet sprite and a cloud sprite from layered Perlin noise, then keeps both sized
 * to the camera and repaints part of the clouds every frame. Start rolls the planet's valueUse and
 * noise offsets and writes them into the ScriptablePlanet taken from genPlanet. It then fills each
 * texture pixel by pixel: pixels inside the circle get a colour from GetColor, and the rest are
 * cleared. GetColor reduces the weighted noise to one value and maps it onto four colours in three
 * bands. Update relies on the textures, the "clouds" child and the cached RectTransforms that
 * Start sets up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFromSO : MonoBehaviour
{
    public GeneratePlanet genPlanet;
    Texture2D tex2D;
    Texture2D tex2DClouds;
    Texture2D tex2DAtmosphere;
    ScriptablePlanet.Perlin[] perlinTemp;
    static int increment = 0;
    Image image;
    Image clouds;
    Image atmosphere;

    float divideBy;

    Vector2 vec1;
    Vector2 vec2;

    float main;

    public int atmosphereResolution;
    public AnimationCurve atmosphereCurve;

    public float percentOfScreenX;
    public float percentOfSpriteVisibleTopY;

    RectTransform transformRect;
    RectTransform cloudsRect;

    Vector3 anchoredPos;

    ScriptablePlanet planet;

    float width;
    float height;
    public float multY;
    public float multX;
    public float multY2;

    void Start()
    {
        transformRect = gameObject.GetComponent<RectTransform>();
        // Start expects a child named "clouds" that carries both a RectTransform and an Image. The
        // same child is looked up again when the cloud sprite is assigned.
        cloudsRect = transform.Find("clouds").GetComponent<RectTransform>();

        // Sets the starting square side. For example, a 1080-pixel-wide screen with
        // percentOfScreenX 0.4 gives 432. Update replaces this size from the first frame on.
        transformRect.sizeDelta = Vector2.one * Screen.width * percentOfScreenX;
        cloudsRect.sizeDelta = Vector2.one * Screen.width * percentOfScreenX;

        planet = genPlanet.planet;

        // valueUse is drawn from value ± valueRange before the generator is reseeded below, so it
        // comes from the earlier random state. GetColor centres its colour bands on it.
        planet.valueUse = Random.Range(planet.value - planet.valueRange, planet.value + planet.valueRange);

        perlinTemp = planet.perlin;
        // The static counter makes the seed differ between instances started in the same
        // millisecond.
        increment++;
        Random.InitState(increment * (System.DateTime.Now.TimeOfDay.Milliseconds + 1) * (System.DateTime.Now.TimeOfDay.Seconds + 1));

        for (int i = 0; i < perlinTemp.Length; i++)
        {
            // Each noise layer gets an offset between 100 and 100000, added to both sample
            // coordinates, so every generated planet reads a different region of the noise field.
            // The offsets are stored in the array the ScriptablePlanet holds.
            perlinTemp[i].offset = Random.Range(100, 100000f);
        }
        planet.perlin = perlinTemp;

        tex2D = new Texture2D(planet.xy[0], planet.xy[1]);
        tex2D.filterMode = FilterMode.Point;
        for (int x = 0; x < planet.xy[0]; x++)
        {
            for (int y = 0; y < planet.xy[1]; y++)
            {
                // vec1 is the texture centre in integer-divided pixel units. vec2 - vec1 works out
                // to (x - w/2, y - h/2), the pixel's offset from that centre.
                vec1 = Vector2.right * planet.xy[0] / 2 + Vector2.up * planet.xy[1] / 2;
                vec2 = vec1 + Vector2.right * (x - planet.xy[0] / 2) + Vector2.up * (y - planet.xy[1] / 2);
                // The radius is half the width, using integer division. For a 64-wide texture,
                // pixel (0,32) is 32 from the centre and is cleared, while (1,32) is 31 away and
                // is coloured. This test and the one below are complementary, so each planet pixel
                // is written exactly once.
                if ((vec2 - vec1).magnitude < planet.xy[0] / 2)
                {
                    main = (vec2 - vec1).magnitude;
                    divideBy = planet.xy[0] / 2;
                    tex2D.SetPixel(x, y, GetColor(x, y, planet));
                }
                if ((vec2 - vec1).magnitude >= planet.xy[0] / 2)
                {
                    tex2D.SetPixel(x, y, Color.clear);
                }

            }
        }

        // Apply uploads the SetPixel changes to the GPU texture. Without it, the sprite would not
        // show the generated pixels.
        tex2D.Apply();
        image = gameObject.GetComponent<Image>();
        // The sprite rectangle covers the whole texture.
        image.sprite = Sprite.Create(tex2D, Rect.MinMaxRect(0,0,tex2D.width,tex2D.height),Vector2.zero);


        tex2DClouds = new Texture2D(genPlanet.cloudVisual.xy[0], genPlanet.cloudVisual.xy[1]);
        tex2DClouds.filterMode = FilterMode.Point;
        for (int x = 0; x < genPlanet.cloudVisual.xy[0]; x++)
        {
            for (int y = 0; y < genPlanet.cloudVisual.xy[1]; y++)
            {
                vec1 = Vector2.right * genPlanet.cloudVisual.xy[0] / 2 + Vector2.up * genPlanet.cloudVisual.xy[1] / 2;
                vec2 = vec1 + Vector2.right * (x - genPlanet.cloudVisual.xy[0] / 2) + Vector2.up * (y - genPlanet.cloudVisual.xy[1] / 2);
                if ((vec2 - vec1).magnitude < genPlanet.cloudVisual.xy[0] / 2)
                {
                    main = (vec2 - vec1).magnitude;
                    divideBy = planet.xy[0] / 2;
                    // Cloud pixels use cloudVisual's own noise layers, colours and band settings,
                    // passed through the same GetColor.
                    tex2DClouds.SetPixel(x, y, GetColor(x, y, genPlanet.cloudVisual));
                }
                if ((vec2 - vec1).magnitude >= planet.xy[0] / 2)
                {
                    tex2DClouds.SetPixel(x, y, Color.clear);
                }

            }
        }
        tex2DClouds.Apply();
        clouds = transform.Find("clouds").GetComponent<Image>();
        clouds.sprite = Sprite.Create(tex2DClouds, Rect.MinMaxRect(0, 0, tex2DClouds.width, tex2DClouds.height), Vector2.zero);
    }

    // Update is called once per frame
    void Update()
    {
        // The result simplifies to multX / (multY2 · aspect²). For example, aspect 0.5, multX 100
        // and multY2 1 give 100 · 2 / 0.5 = 400. Both the planet and the clouds get this size, and
        // only the planet's anchored y is pinned to multY.
        height = Camera.main.aspect;
        width = 1 / height;

        transformRect.sizeDelta = Vector2.one * multX * width / (multY2 * height);
        cloudsRect.sizeDelta = Vector2.one * multX * width / (multY2 * height);
        anchoredPos = transformRect.anchoredPosition;
        anchoredPos.y = multY;
        transformRect.anchoredPosition = anchoredPos;

        // Only a band of the cloud texture is resampled each frame. On a 64×64 texture, x runs
        // from 16 to 47 and y from 44 to 63. The pixels are recomputed from cloudVisual's current
        // noise settings.
        for (int x = (int)(genPlanet.cloudVisual.xy[0] * 0.25f); x < genPlanet.cloudVisual.xy[0] - (int)(genPlanet.cloudVisual.xy[0] * 0.25f); x++)
        {
            for (int y = (int)(genPlanet.cloudVisual.xy[1] * 0.7f); y < genPlanet.cloudVisual.xy[1]; y++)
            {
                vec1 = Vector2.right * genPlanet.cloudVisual.xy[0] / 2 + Vector2.up * genPlanet.cloudVisual.xy[1] / 2;
                vec2 = vec1 + Vector2.right * (x - genPlanet.cloudVisual.xy[0] / 2) + Vector2.up * (y - genPlanet.cloudVisual.xy[1] / 2);
                if ((vec2 - vec1).magnitude < genPlanet.cloudVisual.xy[0] / 2)
                {
                    main = (vec2 - vec1).magnitude;
                    divideBy = planet.xy[0] / 2;
                    tex2DClouds.SetPixel(x, y, GetColor(x, y, genPlanet.cloudVisual));
                }
                if ((vec2 - vec1).magnitude >= planet.xy[0] / 2)
                {
                    tex2DClouds.SetPixel(x, y, Color.clear);
                }

            }
        }
        // Apply must follow the repaint, or the per-frame pixel changes would not reach the
        // sprite.
        tex2DClouds.Apply();
        // A new Sprite is created every frame over the same texture, and the last one destroyed.
        Destroy(clouds.sprite);
        clouds.sprite = Sprite.Create(tex2DClouds, Rect.MinMaxRect(0, 0, tex2DClouds.width, tex2DClouds.height), Vector2.zero);
    }

    float perlinHeight;
    float perlinDivide;
    Color returnColor;
    /// <summary>
    /// Samples each noise layer at (offset + x/zoom, offset + y/zoom) and returns the
    /// amplitude-weighted average. A larger zoom stretches a layer into broader features. The
    /// average is then mapped to a colour band.
    /// </summary>
    private Color GetColor(float x, float y, ScriptablePlanet planet)
    {
        perlinHeight = 0;
        perlinDivide = 0;
        for (int i = 0; i < planet.perlin.Length; i++)
        {
            perlinHeight += planet.perlin[i].amplitude * Mathf.PerlinNoise(planet.perlin[i].offset + x / planet.perlin[i].zoom, planet.perlin[i].offset + y / planet.perlin[i].zoom);
            perlinDivide += planet.perlin[i].amplitude;
        }

        // Because r, g and b are scaled by the same ratio, the colour stays grey, and only r is
        // read as the height from here on.
        returnColor = Color.white;
        returnColor.r *= perlinHeight / perlinDivide;
        returnColor.g *= perlinHeight / perlinDivide;
        returnColor.b *= perlinHeight / perlinDivide;

        // All band edges lie around valueUse.
        if (returnColor.r < (planet.valueUse - planet.gap * .5f))
        {
            returnColor = Color.Lerp( planet.color4, planet.color3, returnColor.r / (planet.value));
        }
        else if (returnColor.r >= (planet.valueUse + planet.gap * .5f))
        {
            // With valueUse 0.5 and gap 0.2, the top band starts at 0.6. A height of 0.8 then
            // blends color2 toward color1 by (0.8 − 0.5) / 0.5 = 0.6. Color.Lerp clamps t to 0..1.
            returnColor = Color.Lerp(planet.color2, planet.color1,( - planet.valueUse + returnColor.r) / (1 - planet.valueUse));
        }
        else 
        {
            // Inside the gap, t runs from 0 at the lower edge to 1 at the upper edge. With
            // valueUse 0.5 and gap 0.2, a height of 0.45 gives (0.45 − 0.5 + 0.1) / 0.2 = 0.25
            // between color3 and color2.
            returnColor = Color.Lerp(planet.color3, planet.color2, (returnColor.r - planet.valueUse + planet.gap * .5f) / planet.gap);
        }

        return returnColor;
    }
}
