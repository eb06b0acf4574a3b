/*
 * Drives the menu scene through the shared Play base: each test writes prefs and starts a host,
 * issues text commands with Do and checks the printed screen listing, named objects and their
 * components. Screens pulls the active screen names out of that listing, so a test can compare the
 * exact set shown after each press. That set includes the two screens listed together once the
 * title cover has faded.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Keeps only the listing lines that begin with "screen " and drops that seven-character
    /// prefix, so "screen MainMenuUI " becomes "MainMenuUI".
    /// </summary>
    static string[] Screens(string screen) =>
        screen.Split('\n').Where(l => l.StartsWith("screen ")).Select(l => l.Substring(7).Trim()).ToArray();

    [Fact]
    public void TitleCoverFadesAndReadiesTheMenu()
    {
        Start();
        Image cover = Named("Cover").GetComponent<Image>();
        BoxCollider play = Named("PlayMM").GetComponent<BoxCollider>();
        // The play collider is switched off by hand so the later assertion shows that the fade
        // turns it back on.
        play.enabled = false;
        Assert.Contains("image Cover", Do("screen"));
        Assert.Equal(Color.black, cover.color);

        // Four seconds is expected to be enough for the fade to finish: the cover ends fully
        // clear, drops out of the listing, and the Title object no longer exists.
        string screen = Do("wait 4", "screen");
        Assert.Equal(Color.clear, cover.color);
        Assert.DoesNotContain("image Cover", screen);
        Assert.Null(Named("Title"));
        Assert.True(play.enabled);
        Assert.True(Named("PlayStraightToGame").GetComponent<BoxCollider>().enabled);
        Assert.Equal(new[] { "MainMenuUI", "tutorialUI" }, Screens(screen));
    }

    [Fact]
    public void EachPressShowsTheNextScreen()
    {
        Start();
        Do("wait 4");
        (string press, string shown)[] steps =
        {
            ("TutorialMM", "MainMenuUI"), ("PlayMM", "GameDifficultyUI"), ("NextGD", "GameCustomizationUI"),
            ("BackGC", "GameDifficultyUI"), ("BackGD", "MainMenuUI"), ("MarketMM", "MarketUI"), ("LeaveMkt", "MainMenuUI"),
            ("PlanetariumMM", "PlanetariumUI"), ("PowerUpScreenPLT", "PowerUpUI"), ("LeavePU", "PlanetariumUI"), ("BackPLT", "MainMenuUI"),
        };
        foreach ((string press, string shown) in steps)
        {
            Do("button " + press);
            Assert.Equal(new[] { shown }, Screens(Do("screen")));
        }
        // Reopening the market after the loop checks that a press also plays the click sound, and
        // leaving again returns to the main menu for the checks that follow.
        Assert.Contains("sound click", Do("button MarketMM", "screen"));
        Do("button LeaveMkt");

        string before = Do("screen");
        // A tap at (5, 5) lands on no button, so the listing must come back unchanged.
        Do("tap 5 5");
        Assert.Equal(before, Do("screen"));

        // A press that slides off its button before the finger lifts does nothing.
        Vector3 play = Camera.main.WorldToScreenPoint(Named("PlayMM").transform.position);
        // Each input change is followed by a single frame step, so the press, the move and the
        // release are each seen as separate input states.
        Input.Press(play);
        Engine.Step(Host.Frame);
        Input.Press(new Vector2(5, 5));
        Engine.Step(Host.Frame);
        Input.Release();
        Engine.Step(Host.Frame);
        Assert.Equal(new[] { "MainMenuUI" }, Screens(Do("screen")));
    }

    [Fact]
    public void LayoutFollowsTheScreen()
    {
        // With tutorial=1 saved, the Loading object is still shown right after start and is hidden
        // once the menu has been reached.
        Start("tutorial=1");
        Assert.True(Named("Loading").activeSelf);
        Assert.Equal(40, Named("TitleText").GetComponent<Text>().fontSize);
        string screen = Do("wait 4", "button TutorialMM", "screen");
        Assert.False(Named("Loading").activeSelf);
        // PlayMM is placed at 50% across and 60% up a 480 x 854 screen.
        Assert.Contains("button PlayMM at (240, 512)", screen);
        // MarketMM is expected at a quarter of the width (480 × 0.25 = 120) and 307 of the 854
        // pixels up.
        Assert.Contains("button MarketMM at (120, 307)", screen);

        GameObject planet = Named("Planet");
        // Before a round the planet waits far below at y -1000, and one second after
        // PlayStraightToGame it has risen to about -5.
        Assert.Equal(-1000, planet.transform.position.y);
        Do("button PlayStraightToGame", "wait 1");
        Assert.Equal(-5, planet.transform.position.y, 3);
        GameObject halo = Named("PlanetHalo");
        Assert.Equal(planet.transform.position, halo.transform.position);
        Assert.Equal(planet.transform.localScale, halo.transform.localScale);
        Transform ground = Named("Ground").transform;
        Assert.Equal(-4.5f, ground.position.y, 3);
        // The ground spans twice the half-width 5 × 480 / 854 that RoundTests also uses, which is
        // about 2 × 2.810 = 5.620 world units.
        Assert.Equal(2 * 5f * 480 / 854, ground.localScale.x, 3);

        GameObject shade = Named("PauseShade");
        Assert.False(shade.activeSelf);
        // Showing and hiding the pause shade must each take effect within 0.05 s of the press.
        Do("button Pause", "wait 0.05");
        Assert.True(shade.activeSelf);
        Do("button Unpause", "wait 0.05");
        Assert.False(shade.activeSelf);
    }
}
