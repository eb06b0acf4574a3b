/*
 * Procedurally paints a planet and its cloud layer into two textures with layered Perlin noise.
 * Start picks a random planet from those flagged in available, along with its matching cloud asset
 * and atmosphere color, and randomizes the noise offsets. Every frame the cloud offsets drift and
 * the cloud texture is redrawn. The planet texture is redrawn only when NewPlanet was called or
 * the planet asset sets updateIt. After each planet redraw it tells SpriteFromTex to refresh the
 * planet sprite. planets, clouds, atmosphereColors and available are parallel arrays indexed the
 * same way.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratePlanet : MonoBehaviour
{
    public ScriptablePlanet[] planets;
    public ScriptablePlanet[] clouds;
    public Color[] atmosphereColors;
    public ScriptablePlanet cloudVisual;
    public Atmosphere atmosphere;

    public int index = 3;

    public bool[] available;
    public List<ScriptablePlanet> availablePlanets;
    public bool mainOne;

    public ScriptablePlanet planet;
    ScriptablePlanet.Perlin[] perlinTemp;

    public Lanes lanes;
    Texture2D oldTex2D;
    SpriteFromTex sprTex;
    public int indexx;
    public Texture2D tex2D;
    public Texture2D tex2D2;
    Vector2 vec1;
    Vector2 vec2;
    public bool updateOnce;
    public bool newPlanet;
    public bool updateTurrets;

    
    string turretBase = "turretBase";
    string turretTurret = "turretTurret";
    string turretBase1 = "turretBase (1)";

    private float perlinHeight;
    private float perlinDivide;
    private Color returnColor;
    private float main;
    private float divideBy;

    // Start is called before the first frame update
    void Start()
    {
        sprTex = FindObjectOfType<SpriteFromTex>();
        lanes = FindObjectOfType<Lanes>();

        availablePlanets = new List<ScriptablePlanet>();

        // Only planets whose available flag is set are eligible. If none are set, the list is
        // empty.
        for (int a = 0; a < planets.Length; a++)
        {
            if(available[a])
            {
                availablePlanets.Add(planets[a]);
            }
        }

        // indexx is first a position in the filtered list and is then remapped to the planet's
        // position in planets, so clouds and atmosphereColors are looked up with the full-array
        // index.
        indexx = Random.Range(0, availablePlanets.Count);
        planet = availablePlanets[indexx];
        indexx = System.Array.IndexOf(planets, planet);
        // valueUse is drawn from value ± valueRange, which shifts where GetColor places the colour
        // gap.
        planet.valueUse = Random.Range(planet.value - planet.valueRange, planet.value + planet.valueRange);
        cloudVisual = clouds[indexx];
        atmosphere.color = atmosphereColors[indexx];
        perlinTemp = planet.perlin;

        // Reseeds from the clock so the noise offsets differ per run.
        Random.InitState((System.DateTime.Now.TimeOfDay.Milliseconds + 1) * (System.DateTime.Now.TimeOfDay.Seconds + 1));
        for (int a = 0; a < perlinTemp.Length; a++)
        {
            // The offsets are taken after the clock-based reseed, so each run samples a different
            // patch of noise.
            perlinTemp[a].offset = Random.Range(100.0f, 100000.0f);
        }
        planet.perlin = perlinTemp;

        planet.mat.mainTexture = tex2D;

        updateOnce = false;

        updateTurrets = false;
    }

    public void NewPlanet()
    {
        newPlanet = true;
    }
    // Update is called once per frame
    void Update()
    {
        // The cloud noise drifts by rate per second. Once an offset reaches 100000, it jumps back
        // to a random value between 100 and 10000.
        perlinTemp = cloudVisual.perlin;
        for (int a = 0; a < perlinTemp.Length; a++)
        {
            if(perlinTemp[a].offset < 100000)
            {
                perlinTemp[a].offset += perlinTemp[a].rate * Time.deltaTime;
            }
            else if(perlinTemp[a].offset >= 100000)
            {
                perlinTemp[a].offset = Random.Range(100.0f, 10000.0f);
            }
        }
        cloudVisual.perlin = perlinTemp;

        // Draws a disc whose radius is half the width. For xy of 64×64, the centre is (32,32), and
        // a pixel is drawn only if its distance from the centre is under 32. Pixel (0,32) is
        // exactly 32 away and stays clear.
        tex2D2.Resize(cloudVisual.xy[0], cloudVisual.xy[1]);
        for (int a = 0; a < cloudVisual.xy[0]; a++)
        {
            for (int b = 0; b < cloudVisual.xy[1]; b++)
            {
                vec1 = Vector2.right * cloudVisual.xy[0]/2 + Vector2.up * cloudVisual.xy[1]/2;
                vec2 = vec1 + Vector2.right * (a - cloudVisual.xy[0]/2) + Vector2.up * (b - cloudVisual.xy[1]/2);

                if ((vec2 - vec1).magnitude < cloudVisual.xy[0]/2)
                {
                    main = (vec2 - vec1).magnitude;
                    divideBy = cloudVisual.xy[0]/2f;
                    
                    tex2D2.SetPixel(a, b, GetColor(a, b, cloudVisual));
                }
                if ((vec2 - vec1).magnitude >= cloudVisual.xy[0]/2)
                {
                    tex2D2.SetPixel(a, b, Color.clear);
                }
            }
        }
        tex2D2.Apply();

        // A parent parked at y = -1000 hides the atmosphere. Otherwise it gets the current
        // planet's color back.
        if (transform.parent.transform.position.y == -1000)
        {
            atmosphere.color = Color.clear;
        }
        else if(transform.parent.transform.position.y != -1000)
        {
            atmosphere.color = atmosphereColors[indexx];
        }
        // Everything below, including the list refresh, reselection, turret recolouring and planet
        // redraw, runs only on request.
        if (!newPlanet && !planet.updateIt)
        {
            return;
        }
        // The list is rebuilt from available each time, so toggles changed in the planet menu take
        // effect on the next planet.
        availablePlanets.Clear();
        for (int a = 0; a < planets.Length; a++)
        {
            if (available[a])
            {
                availablePlanets.Add(planets[a]);
            }
        }
        // A new pick repeats Start's selection and also starts a new sector. Offsets move by 100,
        // so even the same planet looks different. Offsets at or above 100000 are reset to between
        // 100 and 10000.
        if (newPlanet)
        {
            indexx = Random.Range(0, availablePlanets.Count);
            planet = availablePlanets[indexx];
            indexx = System.Array.IndexOf(planets, planet);
            planet.valueUse = Random.Range(planet.value - planet.valueRange, planet.value + planet.valueRange);
            cloudVisual = clouds[indexx];
            atmosphere.color = atmosphereColors[indexx];
            FindObjectOfType<RandomSector>().NewSector();

            perlinTemp = planet.perlin;
            for (int a = 0; a < perlinTemp.Length; a++)
            {
                if (perlinTemp[a].offset < 100000)
                {
                    perlinTemp[a].offset += 100;
                }
                else if (perlinTemp[a].offset >= 100000)
                {
                    perlinTemp[a].offset = Random.Range(100.0f, 10000.0f);
                }
            }
            planet.perlin = perlinTemp;
            newPlanet = false;
        }
            // updateTurrets is set from outside. It recolours each turret's child sprites by name
            // with the current planet's colours.
            if (updateTurrets)
        {
            
            for (int a = 0; a < lanes.turrets.Length; a++)
            {
                lanes.turrets[a].transform.Find(turretBase).GetComponent<SpriteRenderer>().color = planet.turretBase;
                lanes.turrets[a].transform.Find(turretTurret).GetComponent<SpriteRenderer>().color = planet.turretTurret;
            }
            // Only the first four turrets get a per-index colour from turretBaseColor.
            for (int a = 0; a < 4; a++)
            {
                lanes.turrets[a].transform.Find(turretBase1).GetComponent<SpriteRenderer>().color = planet.turretBaseColor[a];
            }
            updateTurrets = false;
        }

        // The planet texture uses the same disc mask as the clouds, sized by planet.xy.
        tex2D.Resize(planet.xy[0], planet.xy[1]);
        for (int a = 0; a < planet.xy[0]; a++)
        {
            for (int b = 0; b < planet.xy[1]; b++)
            {
                vec1 = Vector2.right * planet.xy[0]/2 + Vector2.up * planet.xy[1]/2;
                vec2 = vec1 + Vector2.right * (a - planet.xy[0]/2) + Vector2.up * (b - planet.xy[1]/2);

                if ((vec2 - vec1).magnitude < planet.xy[0]/2)
                {
                    main = (vec2 - vec1).magnitude;
                    divideBy = planet.xy[0]/2f;
                    tex2D.SetPixel(a, b, GetColor(a, b, planet));
                }
                if ((vec2 - vec1).magnitude >= planet.xy[0]/2)
                {
                    tex2D.SetPixel(a, b, Color.clear);
                }
            }
        }
        tex2D.Apply();
        // updateOnce is reset in Start and set true after every planet redraw.
        updateOnce = true;
        sprTex.UpdatePlanetSprite();
    }

    /// <summary>
    /// Averages the noise layers, weighting each by its amplitude, into a brightness of roughly 0
    /// to 1. It then maps that brightness to one of three colour ramps split around valueUse by a
    /// band of width gap.
    /// </summary>
    Color GetColor(float x, float y, ScriptablePlanet planet)
    {
        perlinHeight = 0;
        perlinDivide = 0;
        for (int a = 0; a < planet.perlin.Length; a++)
        {
            perlinHeight += planet.perlin[a].amplitude * Mathf.PerlinNoise(planet.perlin[a].offset + x / planet.perlin[a].zoom, planet.perlin[a].offset + y / planet.perlin[a].zoom);
            perlinDivide += planet.perlin[a].amplitude;
        }
        returnColor = Color.white;
        returnColor.r *= (perlinHeight/perlinDivide);
        returnColor.g *= (perlinHeight/perlinDivide);
        returnColor.b *= (perlinHeight/perlinDivide);

        // Below the lower edge of the gap, shades color4 to color3.
        if (returnColor.r < planet.valueUse - planet.gap * 0.5f)
        {
            returnColor = Color.Lerp(planet.color4, planet.color3, returnColor.r/planet.value);
        }
        else if (returnColor.r >= planet.valueUse + planet.gap * 0.5f)
        {
            // Above the gap, the ramp runs from color2 to color1 over the range from valueUse to
            // 1. With valueUse 0.5 and brightness 0.75, t is 0.5.
            returnColor = Color.Lerp(planet.color2, planet.color1, (-(planet.valueUse) + returnColor.r)/(1 - planet.valueUse));
        }
        else
        {
            // Inside the gap, shades color3 to color2 from its lower edge to its upper one.
            returnColor = Color.Lerp(planet.color3, planet.color2, (returnColor.r - planet.valueUse + planet.gap * 0.5f)/planet.gap);
        }
        return returnColor;
    }
}
