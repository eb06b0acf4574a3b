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
        Color[] stops = { p.color4, p.color3, p.color2, p.color1 };
        for (int i = 0; i < 3; i++)
        {
            Color a = stops[i], b = stops[i + 1];
            float t = (c.r - a.r + c.g - a.g + c.b - a.b) / (b.r - a.r + b.g - a.g + b.b - a.b);
            if (t >= -1e-3f && t <= 1.001f && Color.Lerp(a, b, t) == c) return true;
            if (Color.Lerp(a, b, 0) == c || Color.Lerp(a, b, 1) == c) return true;
        }
        return false;
    }

    static void AssertDisc(Texture2D tex, ScriptablePlanet planet)
    {
        Assert.Equal(Color.clear, tex.GetPixel(0, 0));
        Assert.Equal(Color.clear, tex.GetPixel(99, 99));
        for (int x = 20; x < 80; x += 7)
            for (int y = 20; y < 80; y += 7)
                Assert.True(InBands(tex.GetPixel(x, y), planet), planet.name + " " + tex.GetPixel(x, y));
    }

    [Fact]
    public void J20_PlanetsArePaintedFromNoise()
    {
        Start("tutorial=1");
        Do("wait 4", "button TutorialMM", "button PlayStraightToGame", "wait 0.1");
        GeneratePlanet painter = Find<GeneratePlanet>();
        ScriptablePlanet planet = painter.planet;
        Assert.Equal("Grassland", planet.name);
        AssertDisc(painter.tex2D, planet);
        Assert.Same(painter.tex2D, Find<SpriteFromTex>().planRend.sprite.texture);
        Assert.Matches(new Regex(@"^Sector\n\w+ [A-Z]-\d{3}\n\nGrassland\nWorld$"), Named("SectorText").GetComponent<Text>().text);
        Atmosphere atmosphere = Find<Atmosphere>();
        Assert.Equal(painter.atmosphereColors[0], atmosphere.color);
        Assert.Equal(atmosphere.color, ((Texture2D)atmosphere.mat.mainTexture).GetPixel(0, 0));
        foreach (ManageShoot turret in Find<Lanes>().turrets)
        {
            Assert.Equal(planet.turretBase, turret.transform.Find("turretBase").GetComponent<SpriteRenderer>().color);
            Assert.Equal(planet.turretTurret, turret.transform.Find("turretTurret").GetComponent<SpriteRenderer>().color);
            Assert.Equal(planet.turretBaseColor[int.Parse(turret.name)], turret.transform.Find("turretBase (1)").GetComponent<SpriteRenderer>().color);
        }
        Color[] clouds = Enumerable.Range(0, 100).Select(i => painter.tex2D2.GetPixel(i % 10 * 5 + 25, i / 10 * 5 + 25)).ToArray();
        Sprite stars = Find<SpriteFromTex>().starSpr;
        Assert.Contains(Enumerable.Range(0, 100), i => stars.texture.GetPixel(i % 10 * 10, i / 10 * 10).a > 0);
        Do("wait 1");
        Assert.NotEqual(clouds, Enumerable.Range(0, 100).Select(i => painter.tex2D2.GetPixel(i % 10 * 5 + 25, i / 10 * 5 + 25)));
        Assert.Same(stars, Find<SpriteFromTex>().starSpr);

        Do("button Pause", "button MainMenuP", "wait 0.1");
        Assert.Equal(Color.clear, atmosphere.color);
        Do("button PlanetariumMM", "wait 0.1");
        AssertDisc(Named("PlanetariumPlanet").GetComponent<Image>().sprite.texture, planet);
        Do("click LeftPlanet", "wait 0.1");
        Assert.Equal("Ice", painter.planet.name);
        AssertDisc(painter.tex2D, painter.planet);
        Do("button EnterConfigPlanets", "wait 0.1");
        Texture2D icon = Named("Icon Desert").GetComponent<SpriteRenderer>().sprite.texture;
        Assert.Equal(Color.clear, icon.GetPixel(0, 0));
        Assert.Equal(1, icon.GetPixel(50, 50).a);
        Do("button LeaveConfigPlanets", "button BackPLT", "button PlayStraightToGame", "wait 0.1");
        Assert.EndsWith("\n\nIce\nWorld", Named("SectorText").GetComponent<Text>().text);
    }

    [Fact]
    public void J19_PlanetsAreUnlockedChosenAndPaged()
    {
        Start("tutorial=1", "Coins=150");
        Do("wait 4", "button TutorialMM", "button PlanetariumMM", "button EnterConfigPlanets", "wait 0.1");
        GeneratePlanet painter = Find<GeneratePlanet>();
        string screen = Do("screen");
        Assert.Contains("toggle Toggle Grassland on", screen);
        Assert.Contains("control Desert", screen);
        Assert.DoesNotContain("button LeftPage", screen);

        screen = Do("click Desert", "screen");
        Assert.Equal((50, 1), (Pref("Coins"), Pref("Desert")));
        Assert.Contains("toggle Toggle Desert on", screen);
        Assert.DoesNotContain("control Desert", screen);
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

        Do("click Toggle Grassland");
        Assert.Equal(new[] { false, true, false }, painter.available);
        screen = Do("click Toggle Desert", "screen");
        Assert.Equal(new[] { false, true, false }, painter.available);
        Assert.Contains("toggle Toggle Desert on", screen);
        Do("button RightPage");

        Restart();
        Do("wait 4", "button TutorialMM", "button PlanetariumMM", "button EnterConfigPlanets", "wait 0.1");
        screen = Do("screen");
        Assert.Contains("toggle Toggle Desert on", screen);
        Assert.DoesNotContain("control Desert", screen);
        Assert.DoesNotContain("button LeftPage", screen);
        Assert.DoesNotContain("Toggle Desert", Do("button RightPage", "wait 0.1", "screen"));
    }
}
