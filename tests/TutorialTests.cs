/*
 * Plays through the first-run tutorial with scripted taps and waits, checking each instruction
 * text in turn: the ship lanes, the slowed alien bullet, the ship that must not be shot, the beam
 * and the coin reward. It ends by checking that leaving stores tutorial=1, so the next round runs
 * normally.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : Play
{
    [Fact]
    public void TheFirstRoundIsTheTutorialUntilItIsDone()
    {
        Start();
        Do("wait 4", "button TutorialMM", "button PlayStraightToGame", "wait 0.5");
        Lanes lanes = Find<Lanes>();
        Text text = Named("TutorialText").GetComponent<Text>();
        Transform ships = lanes.parent.transform;
        Assert.Contains("text TutorialStartText", Do("screen"));
        Assert.False(text.gameObject.activeSelf);
        Assert.False(Named("Pause").activeSelf);

        Do("tap 240 600", "wait 0.1");
        Assert.StartsWith("Tap your cannons", text.text);
        Assert.DoesNotContain("text TutorialStartText", Do("screen"));
        // After the first tap, the two tutorial ships sit in lanes 0 and 2.
        Assert.Equal(new[] { 0, 2 }, ships.children.Select(t => LaneOf(t.gameObject)).OrderBy(l => l));
        // Firing only one cannon keeps the first instruction; the second tap moves the tutorial
        // on.
        Do("wait 3", "tap 60 200", "wait 1");
        Assert.StartsWith("Tap your cannons", text.text);
        Do("tap 300 200", "wait 1");

        Assert.StartsWith("A strong ship", text.text);
        AlienBulletSpawn pew = null;
        Until(() => (pew = Find<AlienBulletSpawn>()) != null, 10);
        Do("wait 6");
        // Within six seconds the alien bullet has almost stopped.
        Assert.InRange(pew.speed, 0, 0.1f);
        // Taps repeat until the next instruction appears, up to ten seconds.
        Until(() => { Do("tap 180 200", "wait 0.3"); return text.text.StartsWith("Do NOT shoot"); }, 10);

        GameObject blue = ships.GetChild(0).gameObject;
        Assert.True(blue.GetComponent<ObjectMoving>().emp);
        Do("wait 1", "tap 420 200");
        // A tap at the other cannon fires no bullet at this step.
        Assert.Null(Find<Bullet>());
        Until(() => lanes.beamObject.activeSelf);
        Until(() => text.text.StartsWith("Shoot to collect"), 1);
        Do("tap 180 200", "tap 420 200");
        Until(() => text.text.StartsWith("Tap to\nleave the simulator"), 3);
        // Collecting during the tutorial leaves 2 coins.
        Assert.Equal(2, Pref("Coins"));

        Do("tap 240 600", "wait 0.1");
        Assert.True(Shown("MainMenuUI") && !Shown("GameUI"));
        Assert.Equal(1, Pref("tutorial"));
        Assert.True(Named("Pause").activeSelf);

        // The round after the tutorial is a normal, ready round.
        Do("button PlayStraightToGame", "wait 0.1");
        Assert.False(lanes.runningTutorial);
        Assert.True(lanes.ready);
        Assert.DoesNotContain("text TutorialStartText", Do("screen"));
    }
}
