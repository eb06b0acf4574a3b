/*
 * Covers the power-up shop and round power-ups: buying with saved coins, the exact prices, the
 * beam and mega cannonballs running out, an extra life paying for a continue, and the difficulty,
 * speed and EMP settings that feed the spawner. Each test sets prefs through Start or StartRound,
 * drives the host with Do and reads PlayerPrefs back through Pref. The price test changes coins
 * directly with PlayerPrefs.SetInt between clicks to check each price at its limit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerUpTests : Play
{
    /// <summary>
    /// Returns the text of a named object's Text component; a missing name fails with a null
    /// reference.
    /// </summary>
    static string TextOf(string name) => Named(name).GetComponent<Text>().text;

    [Fact]
    public void TheShopSellsPowerUps()
    {
        Start("tutorial=1", "Coins=12");
        Do("wait 4", "button TutorialMM", "button PlanetariumMM", "button PowerUpScreenPLT", "wait 0.05");
        Assert.False(Named("Click_Beam").activeSelf);
        Assert.False(Named("Click_Bullets").activeSelf);
        // 12 coins buy a beam (5) and cannonballs (5), which leaves 2, too few for the extra life
        // (10). The credit and count labels must then match the saved prefs.
        Do("click BuyBeam", "click BuyCannonballs", "click BuyExtraLife", "wait 0.05");
        Assert.Equal(2, Pref("Coins"));
        Assert.Equal((1, 1, 0), (Pref("PowerUp_Beam"), Pref("PowerUp_Cannonballs"), Pref("PowerUp_ExtraLife")));
        Assert.Equal(new[] { "1", "1", "0", "2" }, new[] { "BeamCredits", "CannonballCredits", "ExtraLifeCredits", "PowerUpCoins" }.Select(TextOf));
        Assert.Equal(new[] { "1", "1", "0" }, new[] { "BeamCount", "CannonballCount", "ExtraLives" }.Select(TextOf));
        // Owning a beam and cannonballs shows their in-round buttons, while with no extra life the
        // continue button stays hidden.
        Assert.True(Named("Click_Beam").activeSelf);
        Assert.True(Named("Click_Bullets").activeSelf);
        Assert.False(Named("ContinuePowerUp").activeSelf);
    }

    [Fact]
    public void PricesAreFiveFiveAndTenAndNoLess()
    {
        Start("tutorial=1", "Coins=9");
        Do("wait 4", "button TutorialMM", "button PlanetariumMM", "button PowerUpScreenPLT");
        // 9 coins is one short of the extra life, so nothing changes. At exactly 10 the purchase
        // goes through and leaves 0.
        Do("click BuyExtraLife");
        Assert.Equal((9, 0), (Pref("Coins"), Pref("PowerUp_ExtraLife")));
        PlayerPrefs.SetInt("Coins", 10);
        Do("click BuyExtraLife");
        Assert.Equal((0, 1), (Pref("Coins"), Pref("PowerUp_ExtraLife")));
        PlayerPrefs.SetInt("Coins", 4);
        // With 4 coins neither 5-coin item sells. With 5, the first click (cannonballs) spends
        // them all, so the beam click that follows buys nothing.
        Do("click BuyBeam", "click BuyCannonballs");
        Assert.Equal((4, 0, 0), (Pref("Coins"), Pref("PowerUp_Beam"), Pref("PowerUp_Cannonballs")));
        PlayerPrefs.SetInt("Coins", 5);
        Do("click BuyCannonballs", "click BuyBeam");
        Assert.Equal((0, 0, 1), (Pref("Coins"), Pref("PowerUp_Beam"), Pref("PowerUp_Cannonballs")));
    }

    [Fact]
    public void BeamAndMegaCannonballsRunOutByThemselves()
    {
        StartRound("PowerUp_Beam=2", "PowerUp_Cannonballs=1");
        Lanes lanes = Find<Lanes>();
        Do("wait 0.1");
        // The beam rests at y -1.75 when unused and sits at 0.05 while the high beam is on.
        Assert.Equal(-1.75f, lanes.beamObject.transform.position.y, 3);
        // Pressing each button twice spends only one beam (2 → 1) and one cannonball, so a second
        // press while the power-up is running does not spend another.
        Do("button Click_Beam", "button Click_Beam", "button Click_Bullets", "button Click_Bullets", "wait 1");
        Assert.Equal((1, 0), (Pref("PowerUp_Beam"), Pref("PowerUp_Cannonballs")));
        Assert.True(lanes.PowerUp_HighBeam && lanes.PowerUp_MegaBullets);
        Assert.Equal(0.05f, lanes.beamObject.transform.position.y, 3);
        string screen = Do("screen");
        // One second after activation the labels read 29 and 9. The waits below then run the
        // cannonballs out first and the beam later.
        Assert.Contains("text HighBeamLeftText: \"29\"", screen);
        Assert.Contains("text MegaBulletsLeftText: \"9\"", screen);

        OnlySpawn("middle");
        int points = Data.points;
        // A middle ship needs two ordinary hits, yet with mega cannonballs one shot kills it and
        // awards both points.
        GameObject middle = ShootLowest("middle(Clone)");
        Until(() => middle == null, 2);
        Assert.Equal(points + 2, Data.points);
        OnlySpawn("nothing");
        // Spawning is stopped and the remaining aliens are destroyed, so nothing can end the round
        // during the long waits that follow.
        foreach (GameObject alien in InPlay().Where(g => g.layer == Scene.AlienLayer)) Object.Destroy(alien);

        Do("wait 9");
        Assert.False(lanes.PowerUp_MegaBullets);
        Assert.DoesNotContain("MegaBulletsLeftText", Do("screen"));
        Assert.False(Named("Click_Bullets").activeSelf);
        Assert.True(lanes.PowerUp_HighBeam);
        // Once the beam also ends, it drops back to -1.75. One saved beam is left, so pressing
        // Click_Beam starts it again and spends that beam.
        Do("wait 21");
        Assert.False(lanes.PowerUp_HighBeam);
        Assert.Equal(-1.75f, lanes.beamObject.transform.position.y, 3);
        Do("button Click_Beam", "wait 0.1");
        Assert.Equal(0, Pref("PowerUp_Beam"));
        Assert.True(lanes.PowerUp_HighBeam);
    }

    [Fact]
    public void AnExtraLifeBuysAContinue()
    {
        StartRound("PowerUp_ExtraLife=1");
        OnlySpawn("little");
        Data.points = 30;
        // At 30 points a loss offers a continue. The saved extra life pays for it and leads to the
        // Ready screen, where time stays stopped until Ready is pressed.
        Until(() => Shown("continueUI"));
        Do("button ContinuePowerUp");
        Assert.Equal(0, Pref("PowerUp_ExtraLife"));
        Assert.True(Shown("ReadyUI") && !Shown("continueUI"));
        Assert.Equal(0, Time.timeScale);
        Do("button Ready", "wait 0.1");
        Assert.True(Shown("GameUI") && !Shown("ReadyUI"));
        Assert.Equal(1, Time.timeScale);

        // A new round is started and the test waits for either end screen before going back
        // through the menu into another round, this time with no extra life left.
        Do("button EndGameNewGame");
        Until(() => Shown("EndGameUI") || Shown("continueUI"));
        Do("button MainMenuEGUI", "button PlayStraightToGame");
        Data.points = 30;
        Until(() => Shown("continueUI"));
        // With the extra life spent, the host reports the button as inactive instead of pressing
        // it. Stripping carriage returns makes the comparison independent of line endings.
        Assert.Equal("no active button ContinuePowerUp\n", Do("button ContinuePowerUp").Replace("\r", ""));
        Assert.True(Shown("continueUI") && !Shown("ReadyUI"));
    }

    [Fact]
    public void DifficultyIsSavedShownAndStartsTheRamp()
    {
        Start("tutorial=1");
        Do("wait 4", "button TutorialMM", "button PlanetariumMM", "button EnterConfigDifficulty", "button Difficulty2");
        Assert.Equal(2, Pref("Difficulty"));
        // Choosing difficulty 2 saves it, tints the indicator and returns to the planetarium.
        Assert.Contains("sprite DifficultyIndicator #6D4300", Do("screen"));
        Assert.True(Shown("PlanetariumUI") && !Shown("ConfigDifficultyUI"));
        Do("button BackPLT", "button PlayStraightToGame");
        // The saved difficulty seeds the spawner's ramp timer at difficulty / 3, here 2/3.
        Assert.Equal(2 / 3f, Find<LaneObjectsScript>().timer, 2);

        Do("button Pause", "button MainMenuP", "button PlayMM");
        DifficultySelect select = Find<DifficultySelect>();
        // Each of the four bars moves the marker to -6.79 + 4.525 × bar (bar 3 gives 6.785) and
        // recolours the centre with that bar's configured colour.
        for (int bar = 0; bar < 4; bar++)
        {
            Do("click Bar" + bar, "wait 0.05");
            Assert.Equal(-6.79f + 4.525f * bar, select.obj.transform.localPosition.x, 3);
            Assert.Equal(select.config.barColors[bar], select.center.color);
        }
    }

    [Fact]
    public void SpeedAndEmpSliders()
    {
        Start("tutorial=1");
        Do("wait 4", "button TutorialMM", "button PlayMM", "button NextGD");
        LaneObjectsScript spawner = Find<LaneObjectsScript>();
        // Slider steps 0 to 4 map to these speed multipliers and to an EMP chance of step / 8, so
        // step 4 gives 0.5.
        float[] speeds = { 0.35f, 0.7f, 1, 1.3f, 1.65f };
        for (int step = 0; step < 5; step++)
        {
            Do("slide Speed " + step, "slide EMP " + step);
            Assert.Equal(speeds[step], spawner.speedMult, 3);
            Assert.Equal(step / 8f, spawner.empChance, 3);
        }
        Do("button NextGC", "button StartGame");
        GameObject ship = WaitFor(g => g.GetComponent<ObjectMoving>() != null, 10);
        // A ship's speed is the lerp from speedStart to speedEnd at the ramp timer, multiplied by
        // 1.65, the multiplier from the last slider step.
        Assert.Equal(Mathf.Lerp(spawner.speedStart, spawner.speedEnd, spawner.timer) * 1.65f, ship.GetComponent<ObjectMoving>().speed, 2);
    }
}
