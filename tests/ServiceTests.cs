/*
 * Drives the game with scripted commands (button presses, taps, waits, preset ad results) and
 * checks ad timing, rewarded-ad continues, store purchases, the network retry and sound cleanup.
 * It reads results from Advertisement.shown, Time.timeScale, stored prefs, the log and the screen
 * listing that Do returns. Each test begins a fresh game with Start or StartRound. Static switches
 * such as UnityPurchasing.approve are set inside the tests that need them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : Play
{
    [Fact]
    public void AFinishedRewardedAdBuysAContinue()
    {
        StartRound();
        OnlySpawn("little");
        LaneObjectsScript spawner = Find<LaneObjectsScript>();
        // Points are raised to 30 before waiting for the continue offer, and each restart below
        // sets them again before waiting.
        Data.points = 30;
        Until(() => Shown("continueUI"));
        // The old alien holder is kept so the test can see that continuing replaced it: the
        // destroyed object then compares equal to null while a new holder exists.
        GameObject aliens = spawner.alienHolder;
        Do("button Continue");
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        Assert.True(Shown("ReadyUI") && !Shown("continueUI"));
        Do("button Ready", "wait 0.1");
        Assert.True(Shown("GameUI") && !Shown("ReadyUI"));
        Assert.True(aliens == null && spawner.alienHolder != null);
        Assert.Equal(1, Time.timeScale);

        Do("button Pause", "button MainMenuP", "button PlayStraightToGame");
        Data.points = 30;
        Until(() => Shown("continueUI"));
        // The preset failed result makes Continue go straight to the end screen, with no Ready
        // screen in between.
        Do("ad failed", "button Continue");
        Assert.True(Shown("EndGameUI") && !Shown("continueUI") && !Shown("ReadyUI"));

        // With the ad service not ready, the continue falls back to the end screen after its
        // attempts, and time runs again.
        Do("button MainMenuEGUI", "button PlayStraightToGame");
        Data.points = 30;
        Until(() => Shown("continueUI"));
        Advertisement.Reset();
        // The 25 seconds give the continue's attempts time to run out before the end screen and
        // the time scale are checked.
        Do("button Continue", "wait 25");
        Assert.True(Shown("EndGameUI") && !Shown("continueUI"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AdsComeAfterTwoMinutesOfPlay()
    {
        StartRound();
        OnlySpawn("nothing");
        // After 120 seconds of play, leaving through the pause menu shows exactly one "video" ad.
        Do("wait 120", "button Pause", "button MainMenuP");
        Assert.Equal(new[] { "video" }, Advertisement.shown);
        Assert.Equal(1, Time.timeScale);
        // A second round right after the ad adds none, so the list still holds one entry.
        Do("button PlayStraightToGame", "button Pause", "button MainMenuP");
        Assert.Single(Advertisement.shown);

        // The market offers WatchAd; a finished ad pays 10 coins and removes the control from the
        // listing.
        Assert.Contains("control WatchAd", Do("button MarketMM", "wait 0.05", "screen"));
        Do("click WatchAd", "wait 0.05");
        Assert.Equal(10, Pref("Coins"));
        Assert.DoesNotContain("control WatchAd", Do("screen"));
    }

    [Fact]
    public void AdsWaitForTwoMinutesAwayFromTheEndScreen()
    {
        StartRound();
        // Five seconds of play is too short for an ad.
        Do("wait 5", "button Pause", "button MainMenuP");
        Assert.Empty(Advertisement.shown);
        Do("button PlayStraightToGame");
        OnlySpawn("little");
        Until(() => Shown("EndGameUI"));
        // Two minutes spent on the end screen count toward the interval, so leaving it shows the
        // video ad and the market then offers no WatchAd.
        Do("wait 120", "button MainMenuEGUI", "button MarketMM", "wait 0.05");
        Assert.Equal(new[] { "video" }, Advertisement.shown);
        Assert.DoesNotContain("control WatchAd", Do("screen"));
    }

    [Fact]
    public void OnlyAFinishedAdPays()
    {
        Start("tutorial=1");
        // Coins add up over the loop, so the checks expect 0 after skipped, 0 after failed and 10
        // after finished; each pass waits 121 seconds so an ad is offered again.
        foreach (string result in new[] { "skipped", "failed", "finished" })
        {
            Do("wait 121", "button MarketMM", "wait 0.05", "ad " + result, "click WatchAd", "button LeaveMkt");
            Assert.Equal(result == "finished" ? 10 : 0, Pref("Coins"));
        }
        Do("button TutorialMM", "button PlayStraightToGame");
        OnlySpawn("little");
        Data.points = 30;
        Until(() => Shown("continueUI"));
        Do("ad skipped", "button Continue");
        Assert.True(Shown("EndGameUI") && !Shown("ReadyUI"));
    }

    [Fact]
    public void TheConnectionCheckRetriesEveryTwoSecondsUntilARequestSucceeds()
    {
        // Port 0 lets the system pick a free port, which is read back below for the proxy address.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        List<float> requests = new List<float>();
        Task.Run(async () =>
        {
            while (true)
            {
                using TcpClient client = await server.AcceptTcpClientAsync();
                NetworkStream stream = client.GetStream();
                byte[] buffer = new byte[4096];
                string request = "";
                // n starts at 1 so the first read runs; reading stops when the peer closes (n is
                // 0) or the blank line ending the headers has arrived.
                for (int n = 1; n > 0 && !request.Contains("\r\n\r\n"); request += Encoding.ASCII.GetString(buffer, 0, n))
                    n = await stream.ReadAsync(buffer);
                lock (requests) requests.Add(Time.time);
                // The first two requests get 503 and every later one gets 200, so a passing run
                // needs exactly one retry after each failure.
                string status = requests.Count <= 2 ? "503 Service Unavailable" : "200 OK";
                await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
            }
        });
        // The proxy variable is process-wide, so it is cleared in the finally block even if the
        // game fails to start.
        Environment.SetEnvironmentVariable("WWW_PROXY", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        try
        {
            Start("tutorial=1");
            Until(() => log.ToString().Contains("game id YOUR_UNITY_ADS_GAME_ID"), 60);
            // The extra five seconds let any unwanted request after the success show up in the
            // count.
            Do("wait 5");
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_PROXY", null);
            server.Stop();
        }
        lock (requests)
        {
            // Three requests are two 503s and one 200, and each gap must be about two seconds.
            Assert.Equal(3, requests.Count);
            Assert.InRange(requests[1] - requests[0], 1.5f, 2.5f);
            Assert.InRange(requests[2] - requests[1], 1.5f, 2.5f);
        }
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("game id YOUR_UNITY_ADS_GAME_ID"));
    }

    [Fact]
    public void TheStoreAnswersUnpaidUnlessATestApproves()
    {
        // Starting with 5 coins shows that failed purchases leave the balance untouched.
        Start("tutorial=1", "Coins=5");
        Do("wait 4", "button TutorialMM", "button MarketMM", "click Buy100Coins", "click BuyNoAds", "click RestorePurchases");
        Assert.Equal(5, Pref("Coins"));
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '100_coins', PurchaseFailureReason: PaymentDeclined", log.ToString());
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", log.ToString());
        Assert.Contains("control BuyNoAds", Do("screen"));

        // With approval on, Buy250Coins takes the balance from 5 to 255.
        UnityPurchasing.approve = true;
        Do("click Buy250Coins");
        Assert.Equal(255, Pref("Coins"));
        Assert.DoesNotContain("control BuyNoAds", Do("click BuyNoAds", "wait 0.05", "screen"));
        // Having bought NoAds, 121 seconds of play and leaving the round shows no ad.
        Do("button LeaveMkt", "wait 121", "button PlayStraightToGame", "button Pause", "button MainMenuP");
        Assert.Empty(Advertisement.shown);
    }

    [Fact]
    public void ACoinPackPaysEachTimeAndNoAdsIsKept()
    {
        Start("tutorial=1");
        UnityPurchasing.approve = true;
        // Two 500-coin packs give 1000, so a coin pack pays each time it is bought.
        Do("wait 4", "button TutorialMM", "button MarketMM", "click Buy500Coins", "click Buy500Coins", "click BuyNoAds", "wait 0.05");
        Assert.Equal(1000, Pref("Coins"));
        Assert.DoesNotContain("OnPurchaseFailed", log.ToString());
        Assert.DoesNotContain("control BuyNoAds", Do("wait 1", "screen"));
    }

    [Fact]
    public void EachSoundPlaysAndIsRemoved()
    {
        Start("tutorial=1");
        AudioSource theme = Named("IntroTheme").GetComponent<AudioSource>();
        Do("wait 4", "button TutorialMM");
        Assert.Contains("sound click", Do("button PlayStraightToGame", "screen"));
        Do("wait 0.25");
        // The intro theme fades once a round starts: partway down after 0.25 seconds and silent
        // after 0.55 seconds.
        Assert.InRange(theme.volume, 0.1f, 0.3f);
        Do("wait 0.3");
        Assert.Equal(0, theme.volume);

        // Two taps make two cannon sounds, below full volume, which are destroyed within 0.6
        // seconds.
        Do("tap 60 200", "tap 300 200", "wait 0.2");
        AudioSource[] fire = InPlay().Where(g => g.name == "FireSound(Clone)").Select(g => g.GetComponent<AudioSource>()).ToArray();
        Assert.Equal(2, fire.Length);
        Assert.All(fire, f => Assert.True(f.isPlaying && f.volume < 1 && f.clip.name == "cannon"));
        Do("wait 0.4");
        Assert.All(fire, f => Assert.True(f == null));

        OnlySpawn("little");
        // Destroying the lowest little ship brings points to 1 and plays a ship sound that is
        // removed within a second.
        ShootLowest("little(Clone)");
        Until(() => Data.points == 1, 2);
        Do("wait 0.2");
        AudioSource kaboom = InPlay().Single(g => g.name == "DestroyShipSound(Clone)").GetComponent<AudioSource>();
        Assert.True(kaboom.isPlaying);
        Do("wait 1");
        Assert.True(kaboom == null);

        // The theme is set to an odd volume so the check can tell that playing the menu's kaboom
        // sound leaves it unchanged.
        theme.volume = 0.429f;
        Do("button Pause", "button MainMenuP", "click Kaboom", "button PlayStraightToGame", "wait 0.5");
        Assert.Contains("sound kaboom", Do("screen"));
        Do("wait 1");
        Assert.Equal(0.429f, theme.volume);
        Assert.Null(Named("KaboomSound"));
    }
}
