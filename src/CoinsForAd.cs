/*
 * Counts playtime while the end-game UI is hidden. Once timeBetween seconds pass, it shows
 * watchObject, and WatchIt then resets the counter and requests a coin reward ad.
 */
using UnityEngine;

public class CoinsForAd : MonoBehaviour
{
    public GameObject watchObject;
    public GameObject endgameUI;
    Adverts adverts;
    public float timeBetween = 120f;
    public float timer;
    // Start is called before the first frame update
    void Start()
    {
        adverts = FindObjectOfType<Adverts>();
        timer = 0;
        watchObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The timer stops while endgameUI is active, so time on the end screen does not count
        // toward the next ad.
        if(timer <= timeBetween)
        {
            if (!endgameUI.activeSelf)
                timer += Time.deltaTime;

            watchObject.SetActive(false);
        }
        else if(timer > timeBetween)
        {
            watchObject.SetActive(true);
        }
    }
    public void WatchIt()
    {
        // Calls before the interval is reached do nothing, so repeated presses cannot request
        // extra ads.
        if (timer >= timeBetween)
        {
            timer = 0;
            adverts.CoinsRewardAd();
        }
    }
}
