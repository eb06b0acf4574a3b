/*
 * Paints a round planet sprite at startup: each pixel inside a circle gets a color from a weighted
 * sum of Perlin layers mapped onto a four-color palette, and the others are cleared. The
 * randomized noise offsets are written into the shared asset's array.
 */
using System;
using UnityEngine;

public class PlanetFromSO : MonoBehaviour
{
    public ScriptablePlanet planet;
    private Texture2D tex2D;
    private ScriptablePlanet.Perlin[] perlinTemp;
    private static int increment;
    private float perlinHeight;
    private float perlinDivide;
    private Color returnColor;

    // Start is called before the first frame update
    private void Start()
    {
        // Drawn before the reseed below, so this pick comes from the previous random state.
        planet.valueUse = UnityEngine.Random.Range(planet.value - planet.valueRange, planet.value + planet.valueRange);
        perlinTemp = planet.perlin;
        // The static counter makes planets started at the same moment seed differently.
        increment++;
        UnityEngine.Random.InitState(increment * (DateTime.Now.TimeOfDay.Milliseconds + 1) * (DateTime.Now.TimeOfDay.Seconds + 1));
        for (int i = 0; i < perlinTemp.Length; i++)
        {
            perlinTemp[i].offset = UnityEngine.Random.Range(100f, 100000f);
        }

        planet.perlin = perlinTemp;
        tex2D = new Texture2D(planet.xy[0], planet.xy[1]);
        tex2D.filterMode = FilterMode.Point;

        for (int x = 0; x < planet.xy[0]; x++)
        {
            for (int y = 0; y < planet.xy[1]; y++)
            {
                Vector2 mid = Vector2.right * planet.xy[0] / 2 + Vector2.up * planet.xy[1] / 2;
                Vector2 pos = mid + Vector2.right * (x - planet.xy[0] / 2) + Vector2.up * (y - planet.xy[1] / 2);
                // Uses integer halves of the width: at 64x64, pixel (1,32) lies 31 from the center
                // and is painted, while (0,32) lies 32 away and is cleared.
                if ((pos - mid).magnitude < planet.xy[0] / 2)
                {
                    tex2D.SetPixel(x, y, GetColor(x, y));
                }

                if ((pos - mid).magnitude >= planet.xy[0] / 2)
                {
                    tex2D.SetPixel(x, y, Color.clear);
                }
            }
        }

        tex2D.Apply();
        GetComponent<SpriteRenderer>().sprite = Sprite.Create(tex2D, Rect.MinMaxRect(0, 0, tex2D.width, tex2D.height), Vector2.zero);
    }

    private Color GetColor(float x, float y)
    {
        perlinHeight = 0;
        perlinDivide = 0;
        for (int a = 0; a < planet.perlin.Length; a++)
        {
            // Once divided below by the total amplitude, this weighted average stays within
            // Perlin's range.
            perlinHeight += planet.perlin[a].amplitude *
                            Mathf.PerlinNoise(planet.perlin[a].offset + x / planet.perlin[a].zoom,
                                planet.perlin[a].offset + y / planet.perlin[a].zoom);
            perlinDivide += planet.perlin[a].amplitude;
        }

        returnColor = Color.white;
        returnColor.r *= perlinHeight / perlinDivide;
        returnColor.g *= perlinHeight / perlinDivide;
        returnColor.b *= perlinHeight / perlinDivide;
        // With valueUse 0.2 and gap 0.1, heights below 0.15 blend color4 to color3, heights from
        // 0.25 blend color2 to color1 (0.6 gives t=0.5), and heights in between blend color3 to
        // color2.
        if (returnColor.r < planet.valueUse - planet.gap * .5f)
        {
            returnColor = Color.Lerp(planet.color4, planet.color3, returnColor.r / (planet.value));
        }
        else if (returnColor.r >= planet.valueUse + planet.gap * .5f)
        {
            returnColor = Color.Lerp(planet.color2, planet.color1,
                (-planet.valueUse + returnColor.r) / (1 - planet.valueUse));
        }
        else
        {
            returnColor = Color.Lerp(planet.color3, planet.color2,
                (returnColor.r - planet.valueUse + planet.gap * .5f) / planet.gap);
        }

        // Reset because the palette colors may carry any alpha.
        returnColor.a = 1;

        return returnColor;
    }
}
