/*
 * On Awake, starts a coroutine that repeatedly requests a web page. The first request that returns
 * without an error initializes Unity Ads with androidID, with test mode off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class InternetConnectionCheckExample : MonoBehaviour
{
    private bool unityAdsInitialized;

    private string androidID = "YOUR_UNITY_ADS_GAME_ID";
    void Awake()
    {
        StartCoroutine("checkInternetConnection");
    }

    public IEnumerator checkInternetConnection()
    {
        float timeCheck = 2.0f;
        // The loop ends only after a successful request, so it keeps retrying for as long as the
        // network is down.
        while (!unityAdsInitialized)
        {
            WWW www = new WWW("http://google.com");
            float t1 = Time.fixedTime;
            yield return www;

            if (www.error == null)
            {
                bool testMode = false;
                Advertisement.Initialize(androidID, testMode);
                unityAdsInitialized = true;
                break;
            }
            www.Dispose();

            // Retries are spaced at least two seconds apart. If a failed request took 0.5 s, the
            // coroutine waits 1.5 s more.
            float t2 = Time.fixedTime - t1;
            if (t2 < timeCheck)
            {
                yield return new WaitForSeconds(timeCheck - t2);
            }
        }
    }
}
