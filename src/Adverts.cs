/*
 * Shows Unity Ads placements and acts on how they end. Each public entry point starts a coroutine
 * that freezes game time, polls until the placement is ready, and shows it with a result callback.
 * The callback restores time and then grants coins or starts
 * UIFunctions.ContinueOnRewardAdComplete. If no attempt shows an ad, the coroutine restores time
 * itself and, for the two rewarded placements, starts ContinueOnRewardAdComplete(true). Start must
 * have run first, since it caches the ScoreTracker and the UIFunctions and initializes the ad
 * service.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Adverts : MonoBehaviour
{
    /// <summary>
    /// Found in the scene at Start; its stringCoin field is the PlayerPrefs key that rewarded coins
    /// are added to.
    /// </summary>
    private ScoreTracker sc;
    /// <summary>
    /// Taken from this same GameObject, so a UIFunctions component must sit beside this one.
    /// </summary>
    private UIFunctions uifcns;

    public string video = "video";
    public string rewardedVideo = "rewardedVideo";

    public string androidID = "YOUR_GAME_ID";

    /// <summary>
    /// Seconds of real time each attempt waits for a placement to become ready; with 100 attempts,
    /// a query gives up after roughly 20 seconds.
    /// </summary>
    private float timeOut = 0.2f;

    private void Start()
    {
        sc = FindObjectOfType<ScoreTracker>();
        uifcns = GetComponent<UIFunctions>();

        bool testMode = false;

        Advertisement.Initialize(androidID, testMode);
    }

    IEnumerator QueryRewardContinueAd()
    {
        bool shown = false;
        // Game time stops while the ad is sought, so the waits below measure time with
        // realtimeSinceStartup, which keeps advancing at time scale 0.
        Time.timeScale = 0;
        // The outer loop runs only once, because shown is forced to true after the attempts
        // whatever happened.
        while (!shown)
        {
            // Up to 100 attempts; a successful show sets i to 100 to leave early. If ads are
            // unsupported, the attempts pass without yielding and go straight to the failure
            // branch.
            for (int i = 0; i < 100; i++)
            {

                if (!shown && Advertisement.isSupported)
                {
                    float startTime = Time.realtimeSinceStartup;
                    // Yields one frame at a time until the placement is ready or timeOut real
                    // seconds pass; readiness is then checked once more below.
                    while (!Advertisement.IsReady(rewardedVideo))
                    {
                        yield return null;
                        if (Time.realtimeSinceStartup - startTime >= timeOut)
                            break;
                    }

                    // Skipped while another ad is on screen, which uses up this attempt.
                    if (!Advertisement.isShowing && Advertisement.IsReady(rewardedVideo))
                    {
                        ShowOptions options = new ShowOptions { resultCallback = HandleShowResultRewardContinue };
                        Advertisement.Show(rewardedVideo, options);
                        shown = true;
                        yield return null;
                        i = 100;
                    }
                }
            }
            

            // No attempt showed the ad, so time resumes here instead of in the callback. The
            // continue flow is started with true, the same value the callback passes for a skipped
            // or failed ad.
            if (shown == false)
            {
                Time.timeScale = 1;
                StartCoroutine(uifcns.ContinueOnRewardAdComplete(true));
                Debug.Log("Failed Video");
            }
            shown = true;
            yield return null;
        }
        yield return null;
    }


    /// <summary>
    /// Same attempt loop as the continue ad, but for the plain video placement. A failure is only
    /// logged, and time runs again.
    /// </summary>
    IEnumerator QueryPopUpAd()
    {
        bool shown = false;
        Time.timeScale = 0;
        while (!shown)
        {
            for (int i = 0; i < 100; i++)
            {

                if (!shown && Advertisement.isSupported)
                {
                    float startTime = Time.realtimeSinceStartup;
                    while (!Advertisement.IsReady(video))
                    {
                        yield return null;
                        if (Time.realtimeSinceStartup - startTime >= timeOut)
                            break;
                    }

                    if (!Advertisement.isShowing && Advertisement.IsReady(video))
                    {
                        ShowOptions options = new ShowOptions { resultCallback = HandleShowResultPopup };
                        Advertisement.Show(video, options);
                        shown = true;
                        yield return null;
                        i = 100;
                    }
                }
            }
            

            if (shown == false)
            {
                Time.timeScale = 1;
                Debug.Log("Failed Popup");
                shown = true;
            }

            yield return null;
        }
        yield return null;
    }


    public void RewardContinueAd()
    {
        // Set before the coroutine starts, so it is already true by the time the ad result
        // arrives.
        uifcns.done = true;
        StartCoroutine(QueryRewardContinueAd());
    }

    public void PopUpAd()
    {
        StartCoroutine(QueryPopUpAd());
    }

    IEnumerator QueryRewardCoinsAd()
    {
        bool shown = false;
        // Same attempt loop as the continue ad, but it shows the rewarded placement with the coins
        // callback.
        Time.timeScale = 0;
        while (!shown)
        {
            for (int i = 0; i < 100; i++)
            {

                if (!shown && Advertisement.isSupported)
                {
                    float startTime = Time.realtimeSinceStartup;
                    while (!Advertisement.IsReady(rewardedVideo))
                    {
                        yield return null;
                        if (Time.realtimeSinceStartup - startTime >= timeOut)
                            break;
                    }

                    if (!Advertisement.isShowing && Advertisement.IsReady(rewardedVideo))
                    {
                        ShowOptions options = new ShowOptions { resultCallback = HandleShowResultRewardCoins };
                        Advertisement.Show(rewardedVideo, options);
                        shown = true;
                        yield return null;
                        i = 100;
                    }
                }
            }


            // A failure here takes the same path as a failed continue ad, including the
            // ContinueOnRewardAdComplete(true) call.
            if (shown == false)
            {
                Time.timeScale = 1;
                StartCoroutine(uifcns.ContinueOnRewardAdComplete(true));
                Debug.Log("Failed Video");
            }
            shown = true;
            yield return null;
        }

        yield return null;
    }



    public void CoinsRewardAd()
    {
        StartCoroutine(QueryRewardCoinsAd());
    }
    void HandleShowResultRewardCoins(ShowResult result)
    {
        // Every callback first undoes the time freeze from its query coroutine, whatever the
        // result.
        Time.timeScale = 1;
        Debug.Log (result.ToString());
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");
                // Adds 10 coins; GetInt returns 0 for a missing key, so the first reward stores
                // 10.
                PlayerPrefs.SetInt(sc.stringCoin, PlayerPrefs.GetInt(sc.stringCoin) + 10);
                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                break;
        }
    }

    void HandleShowResultRewardContinue(ShowResult result)
    {
        Time.timeScale = 1;
        Debug.Log (result.ToString());
        switch (result)
        {
            case ShowResult.Finished:
                // Only a finished ad passes false; skipped and failed ads both pass true.
                StartCoroutine(uifcns.ContinueOnRewardAdComplete(false));
                Debug.Log ("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
            StartCoroutine(uifcns.ContinueOnRewardAdComplete(true));
                Debug.Log ("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
            StartCoroutine(uifcns.ContinueOnRewardAdComplete(true));
                Debug.LogError ("The ad failed to be shown.");
                break;
        }
    }

    void HandleShowResultPopup(ShowResult result)
    {
        Time.timeScale = 1;
        Debug.Log (result.ToString());
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                break;
        }
    }
}
