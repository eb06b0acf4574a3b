/*
 * Checks the procedural planet textures. After entering a round, the GeneratePlanet painter's
 * texture must be a disc with transparent corners whose inner pixels lie on colour bands and whose
 * mid-height pixels follow a set ramp. InBands and Height recompute colours and noise heights from
 * the ScriptablePlanet data, so AssertDisc can compare the texture pixel by pixel. The second test
 * walks through unlocking, toggling and paging planets in the planetarium, reads coins and unlock
 * flags back from saved prefs, and checks that they persist across a Restart.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlanetTests : Play
{
    /// <summary>True where c lies on one of the bands between the planet's four colours.</summary>
    static bool InBands(Color c, ScriptablePlanet p)
    {
        // The stops run from color4 to color1, so the three bands are color4 to color3, color3 to
        // color2, and color2 to color1.
        Color[] stops = { p.color4, p.color3, p.color2, p.color1 };
        for (int i = 0; i < 3; i++)
        {
            Color a = stops[i], b = stops[i + 1];
            // t is solved from the summed RGB differences, so a pixel exactly on the band yields
            // its lerp fraction: a = black, b = white and c = mid grey give 1.5 / 3 = 0.5. When
            // both stops have the same RGB sum, t is infinite or NaN and fails the range test, so
            // only the endpoint check on the following line can match.
            float t = (c.r - a.r + c.g - a.g + c.b - a.b) / (b.r - a.r + b.g - a.g + b.b - a.b);
            // A slack of 0.001 on each side absorbs float rounding in t, and the Lerp comparison
            // then confirms the pixel really lies on that band.
            if (t >= -1e-3f && t <= 1.001f && Color.Lerp(a, b, t) == c) return true;
            if (Color.Lerp(a, b, 0) == c || Color.Lerp(a, b, 1) == c) return true;
        }
        return false;
    }

    /// <summary>The planet's noise height at (x, y): its layers averaged by amplitude.</summary>
    static float Height(ScriptablePlanet p, int x, int y)
    {
        // Each layer samples Perlin noise at the pixel divided by zoom and shifted by offset on
        // both axes, and the results are weighted by amplitude. For example, amplitudes 2 and 1
        // with samples 0.6 and 0.3 give (1.2 + 0.3) / 3 = 0.5. An empty layer list leaves divide
        // at 0, which gives NaN.
        float height = 0, divide = 0;
        foreach (ScriptablePlanet.Perlin layer in p.perlin)
        {
            height += layer.amplitude * Mathf.PerlinNoise(layer.offset + x / layer.zoom, layer.offset + y / layer.zoom);
            divide += layer.amplitude;
        }
        return height / divide;
    }

    static void AssertDisc(Texture2D tex, ScriptablePlanet planet)
    {
        // Both opposite corners must be fully transparent, which shows the painted area sits
        // inside the square rather than filling it.
        int size = tex.width, inGap = 0;
        Assert.Equal(Color.clear, tex.GetPixel(0, 0));
        Assert.Equal(Color.clear, tex.GetPixel(size - 1, size - 1));
        // Every seventh pixel of the middle square (size/5 to 4·size/5) is sampled; for size 100
        // that is 20, 27 … 76. The square's corners lie about 0.42 × size from the centre, inside
        // the disc of radius size/2, so every sample should be painted.
        for (int x = size / 5; x < size * 4 / 5; x += 7)
            for (int y = size / 5; y < size * 4 / 5; y += 7)
                Assert.True(InBands(tex.GetPixel(x, y), planet), planet.name + " " + tex.GetPixel(x, y));
        // Heights within the gap around valueUse run the whole way from color3 to color2.
        for (int x = 0; x < size; x++)
            for (int y = 0; y < size; y++)
            {
                // Pixels at or beyond radius size/2 from the centre lie outside the disc and are
                // skipped; for odd sizes, integer halving rounds the centre down.
                if (new Vector2(x - size / 2, y - size / 2).magnitude >= size / 2) continue;
                float h = Height(planet, x, y);
                // Only heights in the half-open range [valueUse − gap/2, valueUse + gap/2) are
                // checked. For example, with valueUse 0.5 and gap 0.2, height 0.45 must give the
                // lerp at (0.45 − 0.5 + 0.1) / 0.2 = 0.25.
                if (h < planet.valueUse - planet.gap * .5f || h >= planet.valueUse + planet.gap * .5f) continue;
                inGap++;
                Assert.Equal(Color.Lerp(planet.color3, planet.color2, (h - planet.valueUse + planet.gap * .5f) / planet.gap), tex.GetPixel(x, y));
            }
        // At least one disc pixel must fall in the gap, otherwise the ramp check above would pass
        // without testing anything.
        Assert.True(inGap > 0);
    }

    [Fact]
    public void PlanetsArePaintedFromNoise()
    {
        Start("tutorial=1");
        Do("wait 4", "button TutorialMM", "button PlayStraightToGame", "wait 0.1");
        GeneratePlanet painter = Find<GeneratePlanet>();
        ScriptablePlanet planet = painter.planet;
        // With tutorial=1 saved, the test goes straight into a round, and 0.1 s later the first
        // planet, Grassland, is expected to be painted.
        Assert.Equal("Grassland", planet.name);
        AssertDisc(painter.tex2D, planet);
        Assert.Same(painter.tex2D, Find<SpriteFromTex>().planRend.sprite.texture);
        // The sector text has five lines: "Sector", a word followed by a letter, a dash and three
        // digits, a blank line, the planet name, and "World".
        Assert.Matches(new Regex(@"^Sector\n\w+ [A-Z]-\d{3}\n\nGrassland\nWorld$"), Named("SectorText").GetComponent<Text>().text);
        Atmosphere atmosphere = Find<Atmosphere>();
        // The atmosphere takes the painter's first atmosphere colour, and its material texture
        // holds that same colour at pixel (0, 0).
        Assert.Equal(painter.atmosphereColors[0], atmosphere.color);
        Assert.Equal(atmosphere.color, ((Texture2D)atmosphere.mat.mainTexture).GetPixel(0, 0));
        foreach (ManageShoot turret in Find<Lanes>().turrets)
        {
            Assert.Equal(planet.turretBase, turret.transform.Find("turretBase").GetComponent<SpriteRenderer>().color);
            Assert.Equal(planet.turretTurret, turret.transform.Find("turretTurret").GetComponent<SpriteRenderer>().color);
            // Turret names are their lane indexes as text, so int.Parse selects each turret's own
            // entry in turretBaseColor.
            Assert.Equal(planet.turretBaseColor[int.Parse(turret.name)], turret.transform.Find("turretBase (1)").GetComponent<SpriteRenderer>().color);
        }
        // A 10 × 10 grid of cloud samples, every 5 pixels from (25, 25) to (70, 70), is taken now
        // and again after one second. A change shows the clouds are redrawn over time, while the
        // star sprite stays the same object.
        Color[] clouds = Enumerable.Range(0, 100).Select(i => painter.tex2D2.GetPixel(i % 10 * 5 + 25, i / 10 * 5 + 25)).ToArray();
        Sprite stars = Find<SpriteFromTex>().starSpr;
        // At least one sample on a 10-pixel grid of the star texture must be non-transparent.
        Assert.Contains(Enumerable.Range(0, 100), i => stars.texture.GetPixel(i % 10 * 10, i / 10 * 10).a > 0);
        Do("wait 1");
        Assert.NotEqual(clouds, Enumerable.Range(0, 100).Select(i => painter.tex2D2.GetPixel(i % 10 * 5 + 25, i / 10 * 5 + 25)));
        Assert.Same(stars, Find<SpriteFromTex>().starSpr);

        Do("button Pause", "button MainMenuP", "wait 0.1");
        // Leaving for the main menu must reset the atmosphere colour to clear.
        Assert.Equal(Color.clear, atmosphere.color);
        Do("button PlanetariumMM", "wait 0.1");
        AssertDisc(Named("PlanetariumPlanet").GetComponent<Image>().sprite.texture, planet);
        Image cloudImage = Named("PlanetariumPlanet").transform.Find("clouds").GetComponent<Image>();
        Sprite earlier = cloudImage.sprite;
        Do("wait 0.1");
        // The planetarium's cloud image has no sprite right after entry and has one 0.1 s later.
        Assert.True(earlier == null && cloudImage.sprite != null);
        Do("click LeftPlanet", "wait 0.1");
        // Clicking LeftPlanet switches the painter from Grassland to Ice and repaints its texture.
        Assert.Equal("Ice", painter.planet.name);
        AssertDisc(painter.tex2D, painter.planet);
        ScriptablePlanet desert = painter.planets.Single(p => p.name == "Desert");
        // Desert's xy is set to 64 × 64 before the config screen opens, so the icon's width of 64
        // shows that icons are painted at the planet's own size.
        desert.xy = new[] { 64, 64 };
        Do("button EnterConfigPlanets", "wait 0.1");
        Sprite icon = Named("Icon Desert").GetComponent<SpriteRenderer>().sprite;
        Assert.Equal(64, icon.rect.width);
        AssertDisc(icon.texture, desert);
        Do("button LeaveConfigPlanets", "button BackPLT", "button PlayStraightToGame", "wait 0.1");
        // The chosen planet, Ice, carries over into the next round's sector text.
        Assert.EndsWith("\n\nIce\nWorld", Named("SectorText").GetComponent<Text>().text);
    }

    [Fact]
    public void PlanetsAreUnlockedChosenAndPaged()
    {
        // The player starts with 150 coins. Buying Desert leaves 50, and at 50 coins a click on
        // Ice changes neither the coins nor Ice's unlock flag.
        Start("tutorial=1", "Coins=150");
        Do("wait 4", "button TutorialMM", "button PlanetariumMM", "button EnterConfigPlanets", "wait 0.1");
        GeneratePlanet painter = Find<GeneratePlanet>();
        string screen = Do("screen");
        Assert.Contains("toggle Toggle Grassland on", screen);
        Assert.Contains("control Desert", screen);
        // The first page shows no LeftPage button. RightPage opens the second page, which lists
        // Ice but not Desert and has no RightPage button.
        Assert.DoesNotContain("button LeftPage", screen);

        screen = Do("click Desert", "screen");
        Assert.Equal((50, 1), (Pref("Coins"), Pref("Desert")));
        Assert.Contains("toggle Toggle Desert on", screen);
        Assert.DoesNotContain("control Desert", screen);
        // Buying Desert unlocks it and also marks it available next to Grassland.
        Assert.Equal(new[] { true, true, false }, painter.available);

        Do("button RightPage", "wait 0.1");
        screen = Do("screen");
        Assert.Contains("button LeftPage", screen);
        Assert.DoesNotContain("button RightPage", screen);
        Assert.DoesNotContain("Toggle Desert", screen);
        Do("click Ice");
        Assert.Equal((50, 0), (Pref("Coins"), Pref("Ice")));
        Assert.Contains("control Ice", Do("screen"));
        Do("button LeftPage", "wait 0.1");
        Assert.Contains("button RightPage", Do("screen"));

        // Switching Grassland off leaves Desert as the only available planet. A click on Desert's
        // toggle then changes nothing and the toggle stays on, so the last available planet cannot
        // be switched off.
        Do("click Toggle Grassland");
        Assert.Equal(new[] { false, true, false }, painter.available);
        screen = Do("click Toggle Desert", "screen");
        Assert.Equal(new[] { false, true, false }, painter.available);
        Assert.Contains("toggle Toggle Desert on", screen);
        Do("button RightPage");

        // Restart keeps the same folder and prefs file, so Desert must still be bought and on, and
        // the config screen must open on the first page again even though the first run left it on
        // the second page.
        Restart();
        Do("wait 4", "button TutorialMM", "button PlanetariumMM", "button EnterConfigPlanets", "wait 0.1");
        screen = Do("screen");
        Assert.Contains("toggle Toggle Desert on", screen);
        Assert.DoesNotContain("control Desert", screen);
        Assert.DoesNotContain("button LeftPage", screen);
        Assert.DoesNotContain("Toggle Desert", Do("button RightPage", "wait 0.1", "screen"));
    }
}
