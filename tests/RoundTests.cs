/*
 * Plays rounds through the host and checks the lane game's rules: turret layout, taps mapped to
 * lanes, ship spawning and movement, hits and scoring, ships firing back, the beam and EMP ships,
 * losing and continues, pausing, the saved high score and the saved difficulty. Lane positions
 * come from a world half-width of 5 × 480 / 854 split into four lanes, which matches the 480-pixel
 * screen that LaneX in Play divides into 120-pixel columns. Most tests narrow the spawner with
 * OnlySpawn and advance in frame steps with WaitFor or Until, so each outcome depends on a chosen
 * ship type rather than on random spawns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : Play
{
    /// <summary>
    /// Half the visible width in world units: a half-height of 5 times the 480 / 854 aspect, about
    /// 2.810.
    /// </summary>
    const float HalfWidth = 5f * 480 / 854;

    /// <summary>
    /// Each lane is a quarter of the width (HalfWidth / 2 ≈ 1.405). Lane 1's centre is -2.810 +
    /// 1.405 × 1.5 ≈ -0.703, which matches the cannonball at -0.70 tested below.
    /// </summary>
    static float LaneCentre(int lane) => -HalfWidth + HalfWidth / 2 * (lane + 0.5f);

    /// <summary>
    /// Collects every object in play that carries a Bullet component, so tests can spot newly fired
    /// cannonballs.
    /// </summary>
    static Bullet[] Cannonballs() => InPlay().Select(g => g.GetComponent<Bullet>()).Where(b => b != null).ToArray();

    [Fact]
    public void BothWaysIntoARoundLayOutTheLanes()
    {
        Start("tutorial=1");
        Do("wait 4", "button TutorialMM", "button PlayMM", "button NextGD", "button NextGC", "button StartGame");
        // The first pass enters through the difficulty and customisation screens. The second
        // re-enters from the pause menu with PlayStraightToGame, and both routes must build the
        // same layout.
        for (int way = 0; way < 2; way++)
        {
            Lanes lanes = Find<Lanes>();
            Assert.Equal(new[] { "0", "1", "2", "3" }, lanes.turrets.Select(t => t.name));
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(LaneCentre(i), lanes.turrets[i].transform.position.x, 3);
                // All four turrets sit on one row at y -4.4, each centred in its lane.
                Assert.Equal(-4.4f, lanes.turrets[i].transform.position.y, 3);
            }
            Assert.Equal("beam(Clone)", lanes.beamObject.name);
            Assert.Contains("text StartText", Do("wait 0.1", "screen"));
            Assert.Equal(-5, Named("Planet").transform.position.y, 3);
            Assert.EndsWith("\n\nGrassland\nWorld", Named("SectorText").GetComponent<Text>().text);
            // A coloured pixel near the texture's middle shows the planet was painted for this
            // round.
            Assert.NotEqual(Color.clear, Find<GeneratePlanet>().tex2D.GetPixel(50, 50));
            Do("wait 1");
            Assert.Equal(Color.clear, Named("StartText").GetComponent<Text>().color);
            // One second in, the start text has faded to clear and the intro theme has been
            // silenced.
            Assert.Equal(0, Named("IntroTheme").GetComponent<AudioSource>().volume);
            WaitFor(g => g.GetComponent<ObjectMoving>() != null, 15);
            // Waiting for a moving ship confirms that spawning runs before the test leaves for the
            // next pass.
            Do("button Pause", "button MainMenuP", "button PlayStraightToGame");
        }
    }

    [Fact]
    public void ATapInALowerColumnFiresThatTurret()
    {
        StartRound();
        // A tap at x 180 falls in lane 1 (pixels 120 to 239), so turret 1 fires and receives its
        // Shoot and Break triggers while turret 0 receives none.
        string screen = Do("wait 1", "tap 180 200", "screen");
        Assert.Contains("object cannonball at (-0.70, ", screen);
        Assert.Contains("sound cannon", screen);
        Lanes lanes = Find<Lanes>();
        Animator turret = lanes.turrets[1].GetComponent<Animator>();
        Assert.Contains(Animator.StringToHash("Shoot"), turret.triggers);
        Assert.Contains(Animator.StringToHash("Break"), turret.triggers);
        Assert.Empty(lanes.turrets[0].GetComponent<Animator>().triggers);
        Transform ball = Cannonballs().Single().transform;
        float y = ball.position.y;
        // A tap high on the screen (y 700) fires nothing, and the cannonball already in flight
        // keeps rising.
        Do("tap 180 700");
        Assert.True(ball.position.y > y);
        Assert.Single(Cannonballs());
    }

    [Fact]
    public void ShipsSpawnAtTheTopAndComeDown()
    {
        StartRound();
        OnlySpawn("little");
        Lanes lanes = Find<Lanes>();
        GameObject ship = WaitFor(g => g.GetComponent<ObjectMoving>() != null, 15);
        // A new ship's x must equal one of the lane positions within 0.001, and it starts above y
        // 5 and then moves down.
        Assert.Contains(lanes.arrLaneXPos, x => Mathf.Abs(x - ship.transform.position.x) < 1e-3f);
        Assert.True(ship.transform.position.y > 5);
        float y = ship.transform.position.y;
        Do("wait 1");
        Assert.True(ship.transform.position.y < y);

        // A mega ship spawns between two lanes and clears what it overlaps there.
        OnlySpawn("mega");
        // A little ship is placed at each two-lane position, at the height where two-lane ships
        // appear, so whichever pair the mega picks holds a blocker for it to clear.
        GameObject little = lanes.GetComponent<LaneObjectsScript>().spawnableObjectsSingleLane[0];
        GameObject[] blockers = lanes.arrLaneMegaXPos.Select(x => Object.Instantiate(little, new Vector3(x, lanes.worldTopModTwoLanes, 0), Quaternion.identity)).ToArray();
        GameObject mega = WaitFor(g => g.name == "mega(Clone)");
        OnlySpawn("nothing");
        // pair is the index of the mega's x among the two-lane positions. With four lanes it must
        // be 0, 1 or 2, and that pair's blocker must be destroyed within 0.05 s.
        int pair = System.Array.FindIndex(lanes.arrLaneMegaXPos, x => Mathf.Abs(x - mega.transform.position.x) < 1e-3f);
        Assert.InRange(pair, 0, 2);
        Do("wait 0.05");
        Assert.True(blockers[pair] == null);
        y = mega.transform.position.y;
        Do("wait 1");
        Assert.True(mega.transform.position.y < y);
    }

    [Fact]
    public void HitsScoreDamageAndKill()
    {
        StartRound();
        OnlySpawn("middle");
        // A middle ship takes two hits. The first scores a point, hides child 0 and flashes child
        // 2 red for less than 0.2 s; the second hides child 1, plays the explosion sound and
        // removes the ship.
        GameObject ship = ShootLowest("middle(Clone)");
        Until(() => Data.points == 1, 2);
        Assert.False(ship.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(Color.red, ship.transform.GetChild(2).GetComponent<SpriteRenderer>().color);
        Do("wait 0.2");
        Assert.Equal(Color.white, ship.transform.GetChild(2).GetComponent<SpriteRenderer>().color);
        Do("tap " + LaneX(LaneOf(ship)) + " 200");
        Until(() => Data.points == 2, 2);
        Assert.False(ship.transform.GetChild(1).gameObject.activeSelf);
        Assert.Contains("sound kaboom", Do("screen"));
        Do("wait 0.2");
        Assert.True(ship == null);
        Assert.Equal("2", Named("Score").GetComponent<Text>().text);

        StartRound();
        OnlySpawn("coin");
        // Shooting a coin ship adds a saved coin and a session point and shows a CoinFade image
        // that is gone within 2.6 s.
        ShootLowest("coin(Clone)");
        Until(() => Pref("Coins") == 1, 2);
        Assert.Equal(1, Data.sessionPoints);
        Assert.Contains("image CoinFade", Do("wait 0.1", "screen"));
        Do("wait 2.5");
        Assert.DoesNotContain("image CoinFade", Do("screen"));

        StartRound();
        OnlySpawn("strong");
        // The strong ship's shot, a pew, is itself the target here. A hit either removes it at
        // once or turns it red, and either way it is gone 0.1 s later.
        GameObject pew = ShootLowest("pew(Clone)");
        Until(() => pew == null || pew.GetComponent<SpriteRenderer>().color == Color.red, 2);
        Do("wait 0.1");
        Assert.True(pew == null);
    }

    [Fact]
    public void StrongAndMegaShipsFireOncePerPoint()
    {
        StartRound();
        OnlySpawn("strong");
        // Once a strong ship is below y 4, spawning stops. Three seconds later each lane must hold
        // as many pews as strong ships.
        WaitFor(g => g.name == "strong(Clone)" && g.transform.position.y < 4);
        OnlySpawn("nothing");
        Do("wait 3");
        GameObject[] strong = InPlay().Where(g => g.name == "strong(Clone)").ToArray();
        GameObject[] pews = InPlay().Where(g => g.name == "pew(Clone)").ToArray();
        for (int lane = 0; lane < 4; lane++)
            Assert.Equal(strong.Count(s => LaneOf(s) == lane), pews.Count(p => LaneOf(p) == lane));
        // The round is then left to end by itself, and it must end with the Blackout text rather
        // than Invaded.
        Until(() => Shown("EndGameUI"));
        string screen = Do("screen");
        Assert.Contains("text Blackout", screen);
        Assert.DoesNotContain("text Invaded", screen);

        Do("button EndGameNewGame");
        OnlySpawn("mega");
        GameObject mega = WaitFor(g => g.name == "mega(Clone)" && g.transform.position.y > 5);
        OnlySpawn("nothing");
        // Other megas and pews are destroyed so that only this mega's shots are counted. Below y
        // 4.5 there must be exactly two, 0.7 to either side of its centre.
        foreach (GameObject other in InPlay().Where(g => g != mega && (g.name == "mega(Clone)" || g.name == "pew(Clone)"))) Object.Destroy(other);
        Until(() => mega.transform.position.y < 4.5f);
        float[] xs = InPlay().Where(g => g.name == "pew(Clone)").Select(p => p.transform.position.x).OrderBy(x => x).ToArray();
        Assert.Equal(2, xs.Length);
        Assert.Equal(mega.transform.position.x - 0.7f, xs[0], 3);
        Assert.Equal(mega.transform.position.x + 0.7f, xs[1], 3);
    }

    [Fact]
    public void TheBeamZapsBlueShipsAndShootingOneIsABlackout()
    {
        StartRound();
        OnlySpawn("little");
        LaneObjectsScript spawner = Find<LaneObjectsScript>();
        // With empStart and empEnd at 1, the little ship that spawns is an EMP ship, tinted blue.
        spawner.empStart = spawner.empEnd = 1;
        Lanes lanes = Find<Lanes>();
        GameObject blue = WaitFor(g => g.GetComponent<ObjectMoving>() is ObjectMoving m && m.emp);
        OnlySpawn("nothing");
        foreach (GameObject other in InPlay().Where(g => g != blue && g.GetComponent<ObjectMoving>() != null)) Object.Destroy(other);
        Assert.Equal(Color.blue, blue.transform.GetChild(1).GetComponent<SpriteRenderer>().color);
        // By the time the beam switches on, the blue ship is below the beam's resting y of -1.75.
        // Within 0.2 s it is destroyed for one point.
        Until(() => lanes.beamObject.activeSelf);
        Assert.True(blue.transform.position.y < -1.75f);
        int points = Data.points;
        Do("wait 0.2");
        Assert.True(blue == null);
        Assert.Equal(points + 1, Data.points);

        OnlySpawn("little");
        spawner.empStart = spawner.empEnd = 1;
        // Shooting an EMP ship with a cannonball instead ends the round within 2 s with the
        // Blackout text.
        ShootLowest("little(Clone)");
        Until(() => Shown("EndGameUI"), 2);
        Assert.Contains("text Blackout", Do("screen"));
    }

    [Fact]
    public void LosingOffersAContinueFromThirtyPoints()
    {
        StartRound();
        OnlySpawn("little");
        // With 0 points, losing goes straight to the end screen showing Invaded, and no continue
        // is offered.
        Until(() => Shown("EndGameUI"));
        Assert.Contains("text Invaded", Do("screen"));
        Assert.False(Shown("continueUI"));

        Do("button EndGameNewGame");
        // At 30 points the continue screen shows one try left and a countdown that ends at 0.00
        // before the end screen replaces it.
        Data.points = 30;
        Until(() => Shown("continueUI"));
        string screen = Do("wait 0.05", "screen");
        Assert.Contains("text ChancesLeft: \"1 remaining\"", screen);
        Assert.Contains("text ContinueInvaded", screen);
        Text countdown = Named("CountdownText").GetComponent<Text>();
        // The countdown is parsed with the invariant culture, which reads a dot as the decimal
        // point. After 0.05 s it reads between 2.9 and 3, and 1.5 s later about 1.5.
        Assert.InRange(float.Parse(countdown.text, System.Globalization.CultureInfo.InvariantCulture), 2.9f, 3f);
        Do("wait 1.5");
        Assert.InRange(float.Parse(countdown.text, System.Globalization.CultureInfo.InvariantCulture), 1.4f, 1.6f);
        Until(() => Shown("EndGameUI"), 2);
        Assert.Equal("0.00", countdown.text);
        Assert.False(Shown("continueUI"));
    }

    [Fact]
    public void PauseFocusAndLeavingARound()
    {
        StartRound();
        Do("wait 1", "button Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseUI"));
        Do("button Unpause");
        Assert.Equal(1, Time.timeScale);
        // Losing focus stops time and shows the pause screen, just like the Pause button does.
        Do("focus off");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseUI"));
        GameObject holder = Find<Lanes>().holder;
        Do("button MainMenuP", "wait 0.1");
        Assert.True(Shown("MainMenuUI") && !Shown("GameUI") && !Shown("PauseUI"));
        // Returning to the menu destroys the round's holder object and sends the planet back down
        // to y -1000.
        Assert.True(holder == null);
        Assert.Equal(-1000, Named("Planet").transform.position.y);

        Do("button PlayStraightToGame");
        OnlySpawn("little");
        Text sector = Named("SectorText").GetComponent<Text>();
        // Each of the three end-screen buttons must start a fresh round: points reset, a different
        // sector text, the old holder destroyed and exactly four turrets in play.
        foreach (string press in new[] { "EndGameNewGame", "Retry", "NewColonyEG" })
        {
            Until(() => Shown("EndGameUI"));
            // Points are set to 5 after the round ends, so the reset to 0 is visible.
            Data.points = 5;
            string before = sector.text;
            holder = Find<Lanes>().holder;
            Do("button " + press, "wait 0.1");
            Assert.True(Shown("GameUI") && !Shown("EndGameUI"), press);
            Assert.Equal(0, Data.points);
            Assert.NotEqual(before, sector.text);
            Assert.True(holder == null);
            Assert.Equal(4, InPlay().Count(g => g.GetComponent<ManageShoot>() != null));
        }
        Until(() => Shown("EndGameUI"));
        Do("button MainMenuEGUI", "wait 0.1");
        Assert.True(Shown("MainMenuUI") && !Shown("EndGameUI") && !Shown("GameUI"));
        Assert.Equal(-1000, Named("Planet").transform.position.y);
    }

    [Fact]
    public void ScoreAndTheSavedHighScore()
    {
        StartRound();
        OnlySpawn("little");
        ShootLowest("little(Clone)");
        Until(() => Data.points == 1, 2);
        Assert.Contains("text Score: \"1\"", Do("wait 0.05", "screen"));
        ShootLowest("little(Clone)");
        Until(() => Data.points == 2, 2);
        Until(() => Shown("EndGameUI"));
        string screen = Do("wait 0.05", "screen");
        // Two kills give a score of 2, which is saved as the high score.
        Assert.Contains("text HighScore: \"High Score: 2\"", screen);
        Assert.Contains("text EndScore: \"Score: 2\"", screen);

        // After Restart, a round with no kills ends at 0 while the saved high score still reads 2.
        Restart();
        Do("wait 4", "button TutorialMM", "button PlayStraightToGame");
        OnlySpawn("little");
        Until(() => Shown("EndGameUI"));
        screen = Do("wait 0.05", "screen");
        Assert.Contains("text HighScore: \"High Score: 2\"", screen);
        Assert.Contains("text EndScore: \"Score: 0\"", screen);
    }

    [Fact]
    public void TheLaneIsTheColumnUnderTheFinger()
    {
        StartRound();
        Do("wait 1");
        (int x, int lane)[] taps = { (1, 0), (119, 0), (121, 1), (239, 1), (241, 2), (359, 2), (361, 3), (478, 3) };
        foreach ((int x, int lane) in taps)
        {
            Bullet[] before = Cannonballs();
            Do("tap " + x + " 100");
            // Except isolates the single cannonball this tap added, which must be centred on the
            // expected lane.
            Bullet fired = Cannonballs().Except(before).Single();
            Assert.Equal(LaneCentre(lane), fired.transform.position.x, 3);
        }
    }

    [Fact]
    public void AContinueNeedsThirtyPointsAndATryLeft()
    {
        StartRound();
        OnlySpawn("little");
        // 29 points is one short of the 30 needed, so losing brings no continue offer.
        Data.points = 29;
        Until(() => Shown("EndGameUI"));
        Assert.False(Shown("continueUI"));

        Do("button EndGameNewGame");
        Data.points = 30;
        Until(() => Shown("continueUI"));
        // After one continue is used, the next loss goes straight to the end screen with no second
        // offer.
        Do("button Continue", "button Ready");
        Assert.True(Shown("GameUI"));
        Until(() => Shown("EndGameUI") || Shown("continueUI"));
        Assert.True(Shown("EndGameUI"));
        Assert.False(Shown("continueUI"));
    }

    [Fact]
    public void TheSavedDifficultyStartsTheRamp()
    {
        // Difficulties 0 to 3 seed the ramp timer at 0, 1/3, 2/3 and 1, and the first ship's speed
        // is the lerp at that timer.
        for (int difficulty = 0; difficulty < 4; difficulty++)
        {
            StartRound("Difficulty=" + difficulty);
            LaneObjectsScript spawner = Find<LaneObjectsScript>();
            Assert.Equal(difficulty / 3f, spawner.timer, 2);
            GameObject ship = WaitFor(g => g.GetComponent<ObjectMoving>() != null, 15);
            Assert.Equal(Mathf.Lerp(spawner.speedStart, spawner.speedEnd, spawner.timer), ship.GetComponent<ObjectMoving>().speed, 2);
        }
    }
}
