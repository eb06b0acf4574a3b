/*
 * Drives the game's panels and run lifecycle. Most public methods are button handlers that swap
 * which UI GameObjects are active and play a click. Other methods start, pause, continue, retry or
 * abandon a run by resetting Lanes, the alien holder, the planet and Time.timeScale. The shared
 * state includes tries (continues used this run), adTimer (time since the last interstitial ad)
 * and the planet's cached positions. The difficulty choice is stored in PlayerPrefs and shown as a
 * colour. Start must run first to cache the found components.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class UIFunctions : MonoBehaviour
{
    public GameObject MainMenuUI;
    public GameObject GameUI;
    public GameObject PauseUI;
    public GameObject StartGameUI;
    public GameObject GameDifficultyUI;
    public GameObject GameCustomizationUI;
    public GameObject MarketUI;
    public GameObject EndGameUI;
    public GameObject PlanetariumUI;
    public GameObject PowerUpUI;

    [Space(100)]
    public Lanes lanes;
    public GameObject Planet;
    public GameObject holder;
    ScoreTracker scoreTracker;
    public GameObject startText;

    /// <summary>
    /// PlanetUsualPosition is recorded in Start. PlanetTempPosition parks the planet 1000 units
    /// below the origin while menus are shown.
    /// </summary>
    Vector3 PlanetUsualPosition;
    Vector3 PlanetTempPosition;
    ScaleWithScreen PlanetScaler;
    Color textColor;
    MainAudio mainAudio;
    Adverts adverts;
    LaneObjectsScript lObj;
    public int maxTries = 3;
    private string remaining = " remaining";
    /// <summary>
    /// Counts the continues and extra chances used in the current run. Retry, EndGameNewGame and
    /// PlayStraightToGame reset it to 0.
    /// </summary>
    int tries;
    public int continueAdPoints = 30;
    public float timeBetweenAds = 120f;
    ContinueTimer ct;
    Purchaser purchaser;

    public Text chancesLeft;
    public GameObject continueUI;

    public GameObject valiantDefense;
    public Text textInvaded;
    public Text textBlackout;
    public Text continueInvaded;
    public Text continueBlackout;

    int continues;
    public GameObject ReadyUI;

    public bool done = false;
    public float textTime = 1f;
    /// <summary>
    /// Grows in Update while no-ads has not been bought. The menu-return and new-game handlers show
    /// an ad only once it reaches timeBetweenAds, then set it back to 0.
    /// </summary>
    float adTimer;
    public GameObject tutorialUI;

    Coroutine currentCoroutine;

    GeneratePlanet plan;

    public GameObject ConfigDifficultyUI;
    public SpriteRenderer ConfigDifficultyVisualized;
    private string Difficulty = "Difficulty";
    public GameObject ConfigPowerUpsUI;
    public GameObject ConfigPlanetsUI;
    Color diffColor;


    void Start()
    {
        purchaser = FindObjectOfType<Purchaser>();
        ct = FindObjectOfType<ContinueTimer>();
        lObj = FindObjectOfType<LaneObjectsScript>();
        adverts = GetComponent<Adverts>();
        mainAudio = FindObjectOfType<MainAudio>();
        PlanetTempPosition = -Vector3.up * 1000;
        PlanetScaler = Planet.GetComponent<ScaleWithScreen>();
        // The planet's usual position is read while anchorBool is true. anchorBool is then cleared
        // before the planet is moved out of sight. textColor is cached before any fade so RunText
        // can restore it.
        PlanetScaler.anchorBool = true;
        textColor = startText.GetComponent<Text>().color;
        scoreTracker = FindObjectOfType<ScoreTracker>();
        PlanetUsualPosition = Planet.transform.position;
        PlanetScaler.anchorBool = false;
        Planet.transform.position = PlanetTempPosition;
        plan = Planet.transform.GetChild(0).GetComponent<GeneratePlanet>();
        DifficultyInit();
        MarketUI.SetActive(true);
        // Toggling the market on and back off within Start runs its OnEnable and OnDisable once
        // before the first frame, and leaves it hidden behind the main menu.
        MarketUI.SetActive(false);
    }

    public void PlayMM()
    {
        MainMenuUI.SetActive(false);
        GameDifficultyUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void MarketMM()
    {
        MainMenuUI.SetActive(false);
        MarketUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void LeaveMkt()
    {
        MarketUI.SetActive(false);
        MainMenuUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void NextGD()
    {
        GameDifficultyUI.SetActive(false);
        GameCustomizationUI.SetActive(true);
    }

    public void BackGD()
    {
        GameDifficultyUI.SetActive(false);
        MainMenuUI.SetActive(true);
    }

    public void NextGC()
    {
        GameCustomizationUI.SetActive(false);
        StartGameUI.SetActive(true);
        // The lanes are prepared here but disabled until StartGame turns them back on.
        lanes.Begin();
        lanes.enabled = false;
        Planet.transform.position = PlanetUsualPosition;
        PlanetScaler.anchorBool = true;
    }

    public void StartGame()
    {
        scoreTracker.gameData.points = 0;
        StartGameUI.SetActive(false);
        GameUI.SetActive(true);
        lanes.enabled = true;
        Time.timeScale = 1f;
        startText.SetActive(true);
        StartCoroutine(RunText(startText));
        StartCoroutine(mainAudio.TaperOff());
    }

    public void Pause(bool audio)
    {
        // Pausing is ignored while the tutorial runs. This overload lets OnApplicationFocus pause
        // without a click sound.
        if(lanes.runningTutorial)
        {
            return;
        }
        PauseUI.SetActive(true);
        Time.timeScale = 0;
        if (audio)
        {
            mainAudio.PlayClick();
        }
    }

    public void Pause()
    {
        if (lanes.runningTutorial)
        {
            return;
        }
        PauseUI.SetActive(true);
        Time.timeScale = 0;
        mainAudio.PlayClick();
    }

    public void MainMenuP()
    {
        // An ad is shown only when all four conditions hold: the interval has elapsed, no-ads is
        // not bought, no tutorial is running, and the video placement is ready. The run is then
        // torn down: lane coroutines stop, the alien holder is replaced, and the planet is parked
        // and flagged for regeneration.
        if (adTimer >= timeBetweenAds && !purchaser.noAdsBought && !lanes.runningTutorial && Advertisement.IsReady(adverts.video))
        {
            adverts.PopUpAd();
            adTimer = 0;
            Debug.Log("Attempt");
        }
        GameUI.SetActive(false);
        PauseUI.SetActive(false);
        MainMenuUI.SetActive(true);
        lObj.StopCoroutinesPlease();
        Destroy(holder);
        lObj.NewAlienHolder();
        lanes.ready = false;
        PlanetScaler.anchorBool = false;
        Planet.transform.position = PlanetTempPosition;
        Planet.GetComponentInChildren<GeneratePlanet>().newPlanet = true;
        startText.SetActive(false);
        scoreTracker.gameData.points = 0;
        mainAudio.PlayClick();
    }

    public void BackGC()
    {
        GameCustomizationUI.SetActive(false);
        GameDifficultyUI.SetActive(true);
    }

    public void BackMkt()
    {
        MarketUI.SetActive(false);
        MainMenuUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void ContinueEG()
    {
    }

    public void NewColonyEG()
    {
    }

    public void Unpause()
    {
        PauseUI.SetActive(false);
        Time.timeScale = 1;
        mainAudio.PlayClick();
    }

    public void PlayerDead(bool invaded)
    {
        // Guards against repeated death calls while a continue, end or ready panel is already
        // showing.
        if (continueUI.activeSelf || EndGameUI.activeSelf || ReadyUI.activeSelf)
        {
            return;
        }

        if (invaded)
        {
            textInvaded.enabled = true;
            textBlackout.enabled = false;
            continueInvaded.enabled = true;
            continueBlackout.enabled = false;
        }

        if (!invaded)
        {
            textInvaded.enabled = false;
            textBlackout.enabled = true;
            continueInvaded.enabled = false;
            continueBlackout.enabled = true;
        }

        GameUI.SetActive(false);
        // With the extra-chance power-up and no tries used, the player gets a free ReadyUI revive
        // with time frozen. Otherwise a continue is offered while tries < maxTries and points ≥
        // continueAdPoints. With maxTries 3, the first offer reads "3 remaining". After an extra
        // chance, tries is already 1, so it reads "2 remaining". Failing either condition shows
        // the end panel.
        if (!lanes.PowerUp_ExtraChance || (lanes.PowerUp_ExtraChance && (tries >= 1)))
        {
            if (tries < maxTries && lanes.gameData.points >= continueAdPoints) // if tries are below maximum
            {
                valiantDefense.SetActive(true);
                continueUI.SetActive(true);
                chancesLeft.text = (maxTries - tries).ToString() + remaining;
                ct.Triggered();
                tries++;
            }
            else if (tries >= maxTries || lanes.gameData.points < continueAdPoints)
            {

                valiantDefense.SetActive(false);
                EndGameUI.SetActive(true);
            }
        }
        else if (lanes.PowerUp_ExtraChance && (tries < 1))
        {
            Time.timeScale = 0;
            ReadyUI.SetActive(true);
            tries++;
        }
    }

    public void Continue()
    {
        // Starts the rewarded ad, stops the continue countdown and freezes time.
        // ContinueOnRewardAdComplete picks ReadyUI or the end panel depending on whether the ad
        // failed.
        adverts.RewardContinueAd();
        ct.UnTriggered();
        Time.timeScale = 0;
        mainAudio.PlayClick();
        
    }

    /// <summary>
    /// When the continue countdown runs out, the continue panel is replaced by the end panel.
    /// </summary>
    public void OuttaTime()
    {
        continueUI.SetActive(false);
        EndGameUI.SetActive(true);
        ct.UnTriggered();
    }

    /// <summary>
    /// Clears all four power-up flags on Lanes, and restores the shop state by hiding the done
    /// markers and showing the buttons again.
    /// </summary>
    private void ResetPowerUp()
    {
        lanes.PowerUp_HighBeam = false;
        lanes.PowerUp_MegaBullets = false;
        lanes.PowerUp_ExtraChance = false;
        lanes.PowerUp_DoubleCoins = false;

        lanes.Done_HighBeam.SetActive(false);
        lanes.Done_MegaBullets.SetActive(false);
        lanes.Done_ExtraChance.SetActive(false);

        lanes.Button_HighBeam.SetActive(true);
        lanes.Button_MegaBullets.SetActive(true);
        lanes.Button_ExtraChance.SetActive(true);
    }

    public void Ready()
    {
        lanes.ready = false;
        GameUI.SetActive(true);
        ReadyUI.SetActive(false);
        lanes.beamObject.SetActive(false);
        lObj.NewAlienHolder();
        mainAudio.PlayClick();
        // WaitMoment yields one frame and then restores timeScale to 1. This works because a
        // yielding coroutine still advances each frame while timeScale is 0. ready is set true in
        // this same call, before that frame passes.
        StartCoroutine(WaitMoment());
        lanes.ready = true;
    }

    public void EndGameNewGame()
    {
        if (adTimer >= timeBetweenAds && !purchaser.noAdsBought && Advertisement.IsReady(adverts.video))
        {
            adverts.PopUpAd();
            adTimer = 0;
        }
        lanes.gameData.points = 0;
        lanes.gameData.sessionPoints = 0;
        EndGameUI.SetActive(false);
        GameUI.SetActive(true);
        lanes.beamObject.SetActive(false);
        Destroy(holder);
        // Stops this component's coroutines, such as an earlier RunText fade, before new ones
        // start below. percent is set to 0 for Begin, then to 0.5 afterwards.
        StopAllCoroutines();
        lObj.NewAlienHolder();
        Planet.GetComponentInChildren<GeneratePlanet>().newPlanet = true;
        lanes.ready = false;
        lanes.percent = 0;
        lanes.Begin();
        tries = 0;
        Time.timeScale = 1;
        Planet.GetComponentInChildren<GeneratePlanet>().updateTurrets = true;
        ResetPowerUp();
        lanes.percent = 0.5f;
        StartCoroutine(RunText(startText));
        mainAudio.PlayClick();
        StartCoroutine(WaitMoment());
    }

    public IEnumerator WaitMoment()
    {
        yield return 0;
        Time.timeScale = 1f;
    }

    public IEnumerator ContinueOnRewardAdComplete(bool fail)
    {
        if (!fail)
        {
            continueUI.SetActive(false);
            ReadyUI.SetActive(true);
        }
        else if (fail)
        {
            continueUI.SetActive(false);
            EndGameUI.SetActive(true);
        }
        yield return null;
    }

    void Update()
    {
        if (!purchaser.noAdsBought)
        {
            adTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Freezes time and polls every frame until no advertisement is showing, then restores
    /// timeScale to 1.
    /// </summary>
    IEnumerator OnceAdDoneTime1()
    {
        Time.timeScale = 0;
        bool done = false;
        while (!done)
        {
            if (!Advertisement.isShowing)
            {
                done = true;
                Time.timeScale = 1;
            }
            yield return null;
        }
        yield return null;
    }

    public void Retry()
    {
        lanes.gameData.sessionPoints = 0;
        tries = 0;
        startText.SetActive(true);
        PlanetScaler.anchorBool = true;
        Planet.transform.position = PlanetUsualPosition;
        // Restarts on the same screen without an ad. The planet is moved back, regeneration is
        // requested, and the lanes restart with percent 0 for Begin and 0.5 afterwards.
        Planet.GetComponentInChildren<GeneratePlanet>().newPlanet = true;
        EndGameUI.SetActive(false);
        Destroy(holder);
        lObj.NewAlienHolder();
        GameUI.SetActive(true);
        StartCoroutine(RunText(startText));
        lanes.enabled = true;
        lanes.percent = 0;
        lanes.Begin();
        lanes.percent = 0.5f;
        mainAudio.PlayClick();
        lanes.gameData.points = 0;
    }

    public void MainMenuEGUI()
    {
        mainAudio.PlayClick();
        // Plays the click first, then applies the same ad rule as MainMenuP except the tutorial
        // check. It also hides the end, continue and beam objects before tearing down the run.
        if (adTimer >= timeBetweenAds && !purchaser.noAdsBought && Advertisement.IsReady(adverts.video))
        {
            adverts.PopUpAd();
            Debug.Log("Attempt");
            adTimer = 0;
        }
        lanes.beamObject.SetActive(false);
        GameUI.SetActive(false);
        EndGameUI.SetActive(false);
        continueUI.SetActive(false);
        MainMenuUI.SetActive(true);
        PauseUI.SetActive(false);
        lObj.StopCoroutinesPlease();
        Destroy(holder);
        lObj.NewAlienHolder();
        lanes.ready = false;
        PlanetScaler.anchorBool = false;
        Planet.transform.position = PlanetTempPosition;
        scoreTracker.gameData.points = 0;
        startText.SetActive(false);
    }

    void OnApplicationFocus(bool pauseStatus)
    {
        // Focus events in the first half second after launch are ignored. Unity passes true when
        // focus is gained. When focus is lost while the game panel is up and the lanes are ready,
        // the game pauses silently.
        if(Time.time < 0.5f)
        {
            return;
        }
        else
        {
            if (pauseStatus)
            {
            }
            else
            {
                if (GameUI.activeSelf && lanes.ready)
                {
                    // game is on, pause game
                    Pause(false);
                }
            }
        }
    }

    public void MainMenuPowerUp()
    {

    }

    public void PlayStraightToGame()
    {
        lanes.gameData.sessionPoints = 0;
        tries = 0;
        startText.SetActive(true);
        PlanetScaler.anchorBool = true;
        Planet.transform.position = PlanetUsualPosition;
        // Starts a run straight from the main menu. Stopping coroutines first prevents an earlier
        // fade from fighting the new one.
        StopAllCoroutines();
        StartCoroutine(RunText(startText));
        MainMenuUI.SetActive(false);
        GameUI.SetActive(true);
        lanes.enabled = true;
        lanes.percent = 0;
        lanes.Begin();
        Time.timeScale = 1f;
        Planet.GetComponentInChildren<GeneratePlanet>().newPlanet = true;
        Planet.GetComponentInChildren<GeneratePlanet>().updateTurrets = true;
        lanes.percent = 0.5f;
        mainAudio.PlayClick();
        StartCoroutine(mainAudio.TaperOff());
    }

    public void PowerUpScreenPLT()
    {
        mainAudio.PlayClick();
        PlanetariumUI.SetActive(false);
        PowerUpUI.SetActive(true);
    }

    public void LeavePU()
    {
        mainAudio.PlayClick();
        PowerUpUI.SetActive(false);
        PlanetariumUI.SetActive(true);
    }

    public void LeaveTutorial()
    {
        tutorialUI.SetActive(false);
        MainMenuUI.SetActive(true);
    }

    /// <summary>
    /// Fades the text in over the first 10% of the timer and out over the last 20%; with textTime 1
    /// the fade-in takes about 0.1 s. The loop ends with the text clear once the timer reaches 1.
    /// </summary>
    IEnumerator RunText(GameObject thisObject)
    {
        float timer = 0;
        Text text = thisObject.GetComponent<Text>();
        // Between 0.1 and 0.8 of the timer, no branch writes the colour, so the text holds
        // textColor. If the object is deactivated, each frame resets the colour to textColor until
        // the timer ends, and then it turns clear.
        while (timer < 1f)
        {
            if (timer < 1f)
            {
                timer += Time.deltaTime / textTime;
            }
            if (timer < 0.1f)
            {
                text.color = Color.Lerp(Color.clear, textColor, timer / 0.1f);
            }
            if (timer >= 0.8f)
            {
                text.color = Color.Lerp(textColor, Color.clear, (timer - 0.8f) / 0.2f);
            }
            if (!thisObject.activeSelf)
            {
                text.color = textColor;
            }
            if (timer >= 1)
            {
                text.color = Color.clear;
            }
            yield return null;
        }
        yield return null;
    }

    public void PlanetariumMM()
    {
        MainMenuUI.SetActive(false);
        PlanetariumUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void BackPLT()
    {
        PlanetariumUI.SetActive(false);
        MainMenuUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void LeftPlanet()
    {
        // Steps the planet selection one slot left and wraps around. With four planets, index 0
        // goes to 3. The old slot is marked unavailable, the new one available, and newPlanet is
        // set.
        plan.available[plan.index] = false;

        if (plan.index == 0)
        {
            plan.index = plan.available.Length - 1;
        }
        else if (plan.index != 0)
        {
            plan.index--;
        }

        plan.available[plan.index] = true;
        plan.newPlanet = true;
        mainAudio.PlayClick();
    }

    public void EnterConfigDifficulty()
    {
        PlanetariumUI.SetActive(false);
        ConfigDifficultyUI.SetActive(true);
        mainAudio.PlayClick();
    }

    private void DifficultyInit()
    {
        // Shows the stored difficulty level, which defaults to 0, as a fixed colour. A stored
        // value outside 0–3 leaves the colour unchanged. Difficulty0 to Difficulty3 store the same
        // levels with the same colours.
        switch (PlayerPrefs.GetInt(Difficulty, 0))
        {
            case 0:
                {
                    ColorUtility.TryParseHtmlString("#005E14", out diffColor);
                    ConfigDifficultyVisualized.color = diffColor;
                    break;
                }
            case 1:
                {
                    ColorUtility.TryParseHtmlString("#5C5600", out diffColor);
                    ConfigDifficultyVisualized.color = diffColor;
                    break;
                }
            case 2:
                {
                    ColorUtility.TryParseHtmlString("#6D4300", out diffColor);
                    ConfigDifficultyVisualized.color = diffColor;
                    break;
                }
            case 3:
                {
                    ColorUtility.TryParseHtmlString("#6D0606", out diffColor);
                    ConfigDifficultyVisualized.color = diffColor;
                    break;
                }
        }
    }

    /// <summary>
    /// Saves level 0, shows its colour and returns to the planetarium. The next three handlers do
    /// the same for levels 1 to 3.
    /// </summary>
    public void Difficulty0()
    {
        PlayerPrefs.SetInt(Difficulty, 0);
        ColorUtility.TryParseHtmlString("#005E14", out diffColor);
        ConfigDifficultyVisualized.color = diffColor;
        LeaveConfigDifficulty();
    }

    public void Difficulty1()
    {
        PlayerPrefs.SetInt(Difficulty, 1);
        ColorUtility.TryParseHtmlString("#5C5600", out diffColor);
        ConfigDifficultyVisualized.color = diffColor;
        LeaveConfigDifficulty();
    }

    public void Difficulty2()
    {
        PlayerPrefs.SetInt(Difficulty, 2);
        ColorUtility.TryParseHtmlString("#6D4300", out diffColor);
        ConfigDifficultyVisualized.color = diffColor;
        LeaveConfigDifficulty();
    }

    public void Difficulty3()
    {
        PlayerPrefs.SetInt(Difficulty, 3);
        ColorUtility.TryParseHtmlString("#6D0606", out diffColor);
        ConfigDifficultyVisualized.color = diffColor;
        LeaveConfigDifficulty();
    }

    public void LeaveConfigDifficulty()
    {
        ConfigDifficultyUI.SetActive(false);
        PlanetariumUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void EnterConfigPowerUps()
    {
        PlanetariumUI.SetActive(false);
        ConfigPowerUpsUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void LeaveConfigPowerUps()
    {
        ConfigPowerUpsUI.SetActive(false);
        PlanetariumUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void EnterConfigPlanets()
    {
        PlanetariumUI.SetActive(false);
        ConfigPlanetsUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void LeaveConfigPlanets()
    {
        ConfigPlanetsUI.SetActive(false);
        PlanetariumUI.SetActive(true);
        mainAudio.PlayClick();
    }

    public void ContinuePowerUp()
    {
        // Spends a try, stops the continue countdown, freezes time and shows ReadyUI. Ready later
        // resumes play.
        tries++;
        Debug.Log("test");
        ct.UnTriggered();
        Time.timeScale = 0;
        mainAudio.PlayClick();
        continueUI.SetActive(false);
        ReadyUI.SetActive(true);
    }
}
