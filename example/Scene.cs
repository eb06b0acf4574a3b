// The host's part: builds in code what the game's Unity scene would hold (shared/scene.md), with
// the real classes of src/ and blank placeholder art.
using System;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene builds the whole scene in code. Build creates and wires every object, and the helpers
/// below make UI objects, world buttons, sprites, ships, pickups, sounds and planet assets.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The cannonball mask below is 1 &lt;&lt; 8 = 256, and ships and pickups are put on this
    /// layer.
    /// </summary>
    public const int AlienLayer = 8;
    /// <summary>
    /// World buttons are put on layer 5, and InteractUI is given the matching mask 1 &lt;&lt; 5 =
    /// 32.
    /// </summary>
    public const int UILayer = 5;
    /// <summary>
    /// The same factor is used as each world button's local scale and as its ScaleUIWorld.ResScale.
    /// </summary>
    const float ButtonScale = 0.8f;

    /// <summary>
    /// The order of these 16 names matters. Build picks screens out by index, from 0 for the main
    /// menu to 15 for planet configuration, and Host.PrintScreen names a screen only if it appears
    /// in this list.
    /// </summary>
    public static readonly string[] Screens =
    {
        "MainMenuUI", "GameUI", "PauseUI", "StartGameUI", "GameDifficultyUI", "GameCustomizationUI", "MarketUI", "EndGameUI",
        "PlanetariumUI", "PowerUpUI", "continueUI", "ReadyUI", "tutorialUI", "ConfigDifficultyUI", "ConfigPowerUpsUI", "ConfigPlanetsUI",
    };

    /// <summary>
    /// Build sets this field, and it becomes the parent of every screen and of the title.
    /// </summary>
    static Transform canvas;

    /// <summary>Points WWW at WWW_PROXY (or a port on this machine) and builds every object of the scene.</summary>
    public static void Build()
    {
        // HttpClient.DefaultProxy is process-wide. It is set first, before any component in the
        // scene exists.
        HttpClient.DefaultProxy = new WebProxy(Environment.GetEnvironmentVariable("WWW_PROXY") ?? "http://127.0.0.1:8080");

        // Host projects button positions through Camera.main, and this is the only Camera that
        // Build creates.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject canvasObject = Ui("Canvas", null);
        canvasObject.AddComponent<Canvas>();
        canvas = canvasObject.transform;
        // Screens are made in Screens order, so the names below take them by the same index
        // positions.
        GameObject[] screen = Array.ConvertAll(Screens, name => Ui(name, canvas));
        GameObject mainMenu = screen[0], game = screen[1], pause = screen[2], startGame = screen[3], difficulty = screen[4],
            customization = screen[5], market = screen[6], endGame = screen[7], planetarium = screen[8], powerUp = screen[9],
            continueScreen = screen[10], ready = screen[11], tutorialCard = screen[12], configDifficulty = screen[13],
            configPowerUps = screen[14], configPlanets = screen[15];

        // Assets.
        GameData gameData = ScriptableObject.CreateInstance<GameData>();
        gameData.bulletData = ScriptableObject.CreateInstance<BulletData>();
        // The cannonball speed is 12, and the mask selects only AlienLayer.
        gameData.bulletData.speed = 12;
        gameData.bulletData.mask = 1 << AlienLayer;
        // Each planet's third and second colours are reused as its turret base and turret colours
        // (see Planet).
        ScriptablePlanet grassland = Planet("Grassland", new Color(0.2f, 0.6f, 0.2f), new Color(0.3f, 0.75f, 0.3f), new Color(0.1f, 0.3f, 0.8f), new Color(0.05f, 0.15f, 0.5f));
        ScriptablePlanet desert = Planet("Desert", new Color(0.95f, 0.85f, 0.5f), new Color(0.85f, 0.65f, 0.3f), new Color(0.7f, 0.45f, 0.2f), new Color(0.5f, 0.3f, 0.1f));
        ScriptablePlanet ice = Planet("Ice", new Color(1f, 1f, 1f), new Color(0.8f, 0.9f, 1f), new Color(0.5f, 0.7f, 0.9f), new Color(0.2f, 0.4f, 0.7f));
        ScriptablePlanet[] planets = { grassland, desert, ice };
        // One cloud asset is made per planet in the same order, e.g. "Grassland clouds" at index
        // 0, so index i of clouds pairs with index i of planets.
        ScriptablePlanet[] clouds = Array.ConvertAll(planets, p => Clouds(p.name + " clouds"));
        ScriptableStars stars = ScriptableObject.CreateInstance<ScriptableStars>();
        stars.name = "Stars";
        stars.mat = new Material();
        stars.perlin = new[] { new ScriptableStars.Perlin { zoom = 3, amplitude = 1 }, new ScriptableStars.Perlin { zoom = 1.5f, amplitude = 0.5f } };
        stars.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.55f, 0), new Keyframe(1, 1));
        stars.color1 = Color.white;
        stars.color2 = new Color(1, 1, 0.8f);
        stars.color3 = new Color(0.8f, 0.8f, 1);
        stars.color4 = new Color(0.5f, 0.5f, 0.7f);
        stars.one = 1;
        stars.two = 0.6f;
        stars.three = 0.3f;
        stars.four = 0.1f;
        stars.xy = new[] { 100, 100 };
        // Clip lengths are in seconds, e.g. the 30 s theme has 44100 × 30 = 1,323,000 samples.
        AudioClip clickClip = Clip("click", 0.2f), cannonClip = Clip("cannon", 0.5f), kaboomClip = Clip("kaboom", 1f),
            phazerClip = Clip("phazer", 0.5f), beamClip = Clip("beam", 0.5f), themeClip = Clip("introTheme", 30f);

        // Texts and images the scripts write.
        Text score = TextOn("Score", game, "0");
        Text sessionCoins = TextOn("SessionCoins", game, "0");
        Image coinFade = ImageOn("CoinFade", game);
        Text coinFadeText = TextOn("CoinFadeText", game, "+1");
        GameObject startText = TextOn("StartText", game, "Defend the colony!").gameObject;
        Text sector = TextOn("SectorText", game, "");
        Text introText = TextOn("IntroText", game, "");
        Text tutorialText = TextOn("TutorialText", game, "");
        // The tutorial text, the tutorial start prompt and the two power-up counters are created
        // hidden.
        tutorialText.gameObject.SetActive(false);
        GameObject tutorialStart = Ui("TutorialStart", game.transform);
        TextOn("TutorialStartText", tutorialStart, "Tap to begin the simulation");
        tutorialStart.SetActive(false);
        GameObject bulletsLeft = Ui("MegaBulletsLeft", game.transform), beamLeft = Ui("HighBeamLeft", game.transform);
        Text bulletsLeftText = TextOn("MegaBulletsLeftText", bulletsLeft, ""), beamLeftText = TextOn("HighBeamLeftText", beamLeft, "");
        bulletsLeft.SetActive(false);
        beamLeft.SetActive(false);
        Text mktCoins = TextOn("MarketCoins", market, "0");
        Text highScore = TextOn("HighScore", endGame, ""), endScore = TextOn("EndScore", endGame, "");
        Text invaded = TextOn("Invaded", endGame, "The aliens invaded the colony!");
        Text blackout = TextOn("Blackout", endGame, "BLACKOUT! The colony went dark.");
        Text chancesLeft = TextOn("ChancesLeft", continueScreen, "");
        Text continueInvaded = TextOn("ContinueInvaded", continueScreen, "The aliens are landing!");
        Text continueBlackout = TextOn("ContinueBlackout", continueScreen, "The colony is going dark!");
        GameObject valiant = TextOn("ValiantDefense", continueScreen, "Valiant defense!").gameObject;
        Image countdown = ImageOn("Countdown", continueScreen);
        Text countdownText = TextOn("CountdownText", continueScreen, "");
        Text extraLivesContinue = TextOn("ExtraLives", continueScreen, "0");
        TextOn("ReadyText", ready, "Ready?");
        TextOn("TutorialCard", tutorialCard, "Welcome, commander.");
        Text planetsCoins = TextOn("PlanetCoins", configPlanets, "0");
        Text beamText = TextOn("BeamCredits", powerUp, "0"), cannonballText = TextOn("CannonballCredits", powerUp, "0");
        Text extraLifeText = TextOn("ExtraLifeCredits", powerUp, "0"), powerUpCoins = TextOn("PowerUpCoins", powerUp, "0");
        Text beamCount = TextOn("BeamCount", configPowerUps, "0"), cannonballCount = TextOn("CannonballCount", configPowerUps, "0");
        // The six marks are in a fixed order and are handed to Lanes by index 0 to 5, as a Button
        // and Done pair for each power-up.
        GameObject[] powerUpMarks = Array.ConvertAll(new[] { "Button_HighBeam", "Done_HighBeam", "Button_MegaBullets", "Done_MegaBullets", "Button_ExtraChance", "Done_ExtraChance" },
            name => ImageOn(name, configPowerUps).gameObject);
        // This renderer is handed to UIFunctions as ConfigDifficultyVisualized.
        SpriteRenderer difficultyIndicator = Ui("DifficultyIndicator", planetarium.transform).AddComponent<SpriteRenderer>();

        // World-space buttons, one UIObject per function on its screen.
        WorldButton(tutorialCard, UIObject.Function.TutorialMM, 0.5f, 0.3f);
        // The two main-menu play buttons are kept so a component can be added to each for the
        // title screen below.
        UIObject playMM = WorldButton(mainMenu, UIObject.Function.PlayMM, 0.5f, 0.6f);
        UIObject playStraight = WorldButton(mainMenu, UIObject.Function.PlayStraightToGame, 0.5f, 0.48f);
        WorldButton(mainMenu, UIObject.Function.MarketMM, 0.25f, 0.36f);
        WorldButton(mainMenu, UIObject.Function.PlanetariumMM, 0.75f, 0.36f);
        WorldButton(difficulty, UIObject.Function.NextGD, 0.75f, 0.15f);
        WorldButton(difficulty, UIObject.Function.BackGD, 0.25f, 0.15f);
        WorldButton(customization, UIObject.Function.NextGC, 0.75f, 0.15f);
        WorldButton(customization, UIObject.Function.BackGC, 0.25f, 0.15f);
        WorldButton(startGame, UIObject.Function.StartGame, 0.5f, 0.5f);
        // The pause, beam and cannonball buttons are kept because Lanes and PowerUpManager are
        // given references to them.
        GameObject pauseButton = WorldButton(game, UIObject.Function.Pause, 0.9f, 0.95f).gameObject;
        GameObject clickBeam = WorldButton(game, UIObject.Function.Click_Beam, 0.1f, 0.85f).gameObject;
        GameObject clickBullets = WorldButton(game, UIObject.Function.Click_Bullets, 0.3f, 0.85f).gameObject;
        WorldButton(pause, UIObject.Function.Unpause, 0.5f, 0.6f);
        WorldButton(pause, UIObject.Function.MainMenuP, 0.5f, 0.45f);
        WorldButton(continueScreen, UIObject.Function.Continue, 0.5f, 0.55f);
        GameObject continuePowerUp = WorldButton(continueScreen, UIObject.Function.ContinuePowerUp, 0.5f, 0.4f).gameObject;
        WorldButton(ready, UIObject.Function.Ready, 0.5f, 0.5f);
        WorldButton(endGame, UIObject.Function.EndGameNewGame, 0.25f, 0.4f);
        WorldButton(endGame, UIObject.Function.Retry, 0.75f, 0.4f);
        WorldButton(endGame, UIObject.Function.NewColonyEG, 0.25f, 0.25f);
        WorldButton(endGame, UIObject.Function.MainMenuEGUI, 0.75f, 0.25f);
        WorldButton(market, UIObject.Function.LeaveMkt, 0.2f, 0.08f);
        WorldButton(market, UIObject.Function.BackMkt, 0.8f, 0.08f);
        WorldButton(planetarium, UIObject.Function.BackPLT, 0.2f, 0.08f);
        WorldButton(planetarium, UIObject.Function.PowerUpScreenPLT, 0.5f, 0.3f);
        WorldButton(planetarium, UIObject.Function.EnterConfigDifficulty, 0.2f, 0.45f);
        WorldButton(planetarium, UIObject.Function.EnterConfigPowerUps, 0.5f, 0.45f);
        WorldButton(planetarium, UIObject.Function.EnterConfigPlanets, 0.8f, 0.45f);
        WorldButton(powerUp, UIObject.Function.LeavePU, 0.2f, 0.08f);
        // Difficulty0 + d relies on the four difficulty functions being consecutive enum members.
        // The buttons sit at x percents 0.2, 0.4, 0.6 and 0.8.
        for (int d = 0; d < 4; d++) WorldButton(configDifficulty, UIObject.Function.Difficulty0 + d, 0.2f + 0.2f * d, 0.6f);
        WorldButton(configDifficulty, UIObject.Function.LeaveConfigDifficulty, 0.2f, 0.08f);
        WorldButton(configPowerUps, UIObject.Function.LeaveConfigPowerUps, 0.2f, 0.08f);
        WorldButton(configPlanets, UIObject.Function.LeaveConfigPlanets, 0.2f, 0.08f);
        // The page buttons are kept for PlanetConfigurePage's left and right fields.
        GameObject leftPage = WorldButton(configPlanets, UIObject.Function.LeftPage, 0.1f, 0.5f).gameObject;
        GameObject rightPage = WorldButton(configPlanets, UIObject.Function.RightPage, 0.9f, 0.5f).gameObject;

        // Title cover over the main menu.
        Image cover = ImageOn("Cover", canvasObject);
        // The black cover is handed to TitleScreen together with the title text.
        cover.color = Color.black;
        GameObject title = Ui("Title", canvas);
        Text titleText = TextOn("TitleText", title, "Colony Defense");
        GameObject loading = ImageOn("Loading", canvasObject).gameObject;
        // The loading image carries a WaitXFrames set to two frames.
        loading.AddComponent<WaitXFrames>().framesToWait = 2;

        // Managers found by FindObjectOfType: all on one active object.
        GameObject managers = new GameObject("Managers");
        ManagePlanets managePlanets = managers.AddComponent<ManagePlanets>();
        ScoreTracker scoreTracker = managers.AddComponent<ScoreTracker>();
        scoreTracker.text = score;
        scoreTracker.gameData = gameData;
        scoreTracker.mktCoins = mktCoins;
        scoreTracker.HighScore = highScore;
        scoreTracker.Score = endScore;
        scoreTracker.CoinText = sessionCoins;
        scoreTracker.planetsCoinText = planetsCoins;
        scoreTracker.endUI = endGame;
        // The score curve is linear from 0 to 1.
        scoreTracker.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        scoreTracker.coinFade = coinFade;
        scoreTracker.textFade = coinFadeText;
        PowerUpManager powerUps = managers.AddComponent<PowerUpManager>();
        powerUps.beamText = beamText;
        powerUps.cannonballText = cannonballText;
        powerUps.extralifeText = extraLifeText;
        powerUps.powerupCoinsLeftText = powerUpCoins;
        powerUps.beamCount = beamCount;
        powerUps.cannonballCount = cannonballCount;
        powerUps.extraLifeTextContinue = extraLivesContinue;
        // These fields point at the continue power-up button and the two in-game power-up buttons.
        powerUps.hideExtraLife = continuePowerUp;
        powerUps.hideBeam = clickBeam;
        powerUps.hideCannonballs = clickBullets;
        Purchaser purchaser = managers.AddComponent<Purchaser>();
        purchaser.scoreTracker = scoreTracker;
        ContinueTimer continueTimer = managers.AddComponent<ContinueTimer>();
        continueTimer.image = countdown;
        continueTimer.text = countdownText;
        managers.AddComponent<RandomSector>().text = sector;
        CoinsForAd coinsForAd = managers.AddComponent<CoinsForAd>();
        coinsForAd.endgameUI = endGame;
        PlanetConfigurePage pages = managers.AddComponent<PlanetConfigurePage>();
        pages.left = leftPage;
        pages.right = rightPage;
        managers.AddComponent<InternetConnectionCheckExample>();
        GameObject pauseShade = ImageOn("PauseShade", canvasObject).gameObject;
        // The pause shade is paired with the pause screen through CopyActiveState.
        CopyActiveState copyPause = managers.AddComponent<CopyActiveState>();
        copyPause.thisObject = pauseShade;
        copyPause.mirrorObject = pause;
        // The click clip goes on the managers' own source with playOnAwake off. The named sources
        // below sit on child objects instead.
        managers.AddComponent<AudioSource>().clip = clickClip;
        managers.GetComponent<AudioSource>().playOnAwake = false;
        MainAudio mainAudio = managers.AddComponent<MainAudio>();
        // The theme source loops and is started as soon as it is made; its volume is set right
        // after.
        mainAudio.introTheme = Source("IntroTheme", managers, themeClip, true);
        mainAudio.introTheme.volume = 0.429f;
        mainAudio.fireSource = Source("FireSound", managers, cannonClip, false);
        mainAudio.destroyShipSource = Source("DestroyShipSound", managers, kaboomClip, false);

        // The UI manager, made before the Lanes object so its input runs first in a frame.
        GameObject uiManager = new GameObject("UIManager");
        UIFunctions ui = uiManager.AddComponent<UIFunctions>();
        uiManager.AddComponent<Adverts>();
        // The mask 1 << 5 = 32 matches the layer WorldButton gives each button.
        uiManager.AddComponent<InteractUI>().UILayers = 1 << UILayer;
        ui.MainMenuUI = mainMenu;
        ui.GameUI = game;
        ui.PauseUI = pause;
        ui.StartGameUI = startGame;
        ui.GameDifficultyUI = difficulty;
        ui.GameCustomizationUI = customization;
        ui.MarketUI = market;
        ui.EndGameUI = endGame;
        ui.PlanetariumUI = planetarium;
        ui.PowerUpUI = powerUp;
        ui.startText = startText;
        ui.chancesLeft = chancesLeft;
        ui.continueUI = continueScreen;
        ui.valiantDefense = valiant;
        ui.textInvaded = invaded;
        ui.textBlackout = blackout;
        ui.continueInvaded = continueInvaded;
        ui.continueBlackout = continueBlackout;
        ui.ReadyUI = ready;
        ui.tutorialUI = tutorialCard;
        ui.ConfigDifficultyUI = configDifficulty;
        ui.ConfigDifficultyVisualized = difficultyIndicator;
        ui.ConfigPowerUpsUI = configPowerUps;
        ui.ConfigPlanetsUI = configPlanets;

        // TitleScreen is given the cover, the title text, a font size of 40 and the main menu.
        TitleScreen titleScreen = title.AddComponent<TitleScreen>();
        titleScreen.image = cover;
        titleScreen.text = titleText;
        titleScreen.textFont = 40;
        titleScreen.menu = mainMenu;
        // Both main-menu play buttons get a component that the title screen keeps a reference to.
        titleScreen.bandaidFix = playMM.gameObject.AddComponent<BandaidFix>();
        titleScreen.bandaidFix1 = playStraight.gameObject.AddComponent<BandaidFix>();

        // Prefabs, under one inactive root.
        GameObject prefabs = new GameObject("Prefabs");
        // The root is made inactive before any prefab is added. Its children are then inactive in
        // the hierarchy, so Host's Active and PrintScreen skip them.
        prefabs.SetActive(false);
        GameObject turret = new GameObject("turret");
        turret.transform.SetParent(prefabs.transform);
        turret.AddComponent<Animator>();
        // ManageShoot is handed the turret's own SpriteRenderer.
        turret.AddComponent<ManageShoot>().sprend = turret.AddComponent<SpriteRenderer>();
        foreach (string part in new[] { "turretBase", "turretTurret", "turretBase (1)" }) SpriteObject(part, turret);
        // The life values 1 to 4 also set how many damage parts Ship adds to each ship.
        GameObject little = Ship("little", prefabs, 1, 0.8f), middle = Ship("middle", prefabs, 2, 0.9f), strong = Ship("strong", prefabs, 3, 1f);
        GameObject mega = Ship("mega", prefabs, 4, 1f);
        // Mega is twice as wide, matching ResMegaScale (2, 1, 1) below.
        mega.transform.localScale = new Vector3(2, 1, 1);
        GameObject coin = Pickup("coin", prefabs, 0.6f), pew = Pickup("pew", prefabs, 0.3f);
        // Enemy shots are placed one unit behind the play plane (ObjectMoving adds Vector3.forward),
        // so their collider reaches back to the cannonballs at z 0.
        pew.GetComponent<SphereCollider>().radius = 3;
        GameObject beam = SpriteObject("beam", prefabs);

        // The lanes.
        GameObject tutorialShips = new GameObject("TutorialShips");
        GameObject lanesObject = new GameObject("Lanes");
        Lanes lanes = lanesObject.AddComponent<Lanes>();
        ScreenProportions proportions = lanesObject.AddComponent<ScreenProportions>();
        LaneObjectsScript laneObjects = lanesObject.AddComponent<LaneObjectsScript>();
        ui.lanes = lanes;
        // With four lanes the lane indices run 0 to 3, and every wave lanes array below uses
        // indices in that range.
        lanes.laneCount = 4;
        lanes.percent = 0.5f;
        lanes.BeamYPercentPowerOff = 0.25f;
        lanes.beamYPercentPowerUp = 0.45f;
        // Enemy shots spawn at intervals given as a two-number range of 2 to 4 seconds.
        lanes.AlienBulletSpawnTime = new[] { 2f, 4f };
        lanes.beamTimer = 30;
        lanes.bulletsTimer = 10;
        lanes.spawnHeightPercent = 1.1f;
        lanes.screenPercentYOffset = 0.1f;
        lanes.screenPercentYOffsetTwoLanes = 0.15f;
        lanes.inputBottomYOffset = 1f;
        lanes.turretYOffset = 0.6f;
        lanes.alienBulletYOffset = -0.3f;
        lanes.bulletRadius = 0.5f;
        lanes.gameData = gameData;
        lanes.clipPhazer = phazerClip;
        lanes.clipCannon = cannonClip;
        lanes.clipKaboom = kaboomClip;
        lanes.beamClip = beamClip;
        lanes.cannonCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        lanes.bulletSprite = BlankSprite();
        lanes.turret = turret;
        lanes.Beam = beam;
        lanes.AlienBullet = pew;
        lanes.parent = tutorialShips;
        lanes.introText = introText;
        lanes.tutorialText = tutorialText;
        lanes.tutorialStart = tutorialStart;
        lanes.tutorial = tutorialCard;
        lanes.scoreText = score;
        lanes.left = bulletsLeft;
        lanes.leftText = bulletsLeftText;
        lanes.left1 = beamLeft;
        lanes.leftText1 = beamLeftText;
        lanes.obj1 = pauseButton;
        lanes.obj2 = sessionCoins.gameObject;
        lanes.obj3 = coinFade.gameObject;
        lanes.obj4 = sector.gameObject;
        lanes.Button_HighBeam = powerUpMarks[0];
        lanes.Done_HighBeam = powerUpMarks[1];
        lanes.Button_MegaBullets = powerUpMarks[2];
        lanes.Done_MegaBullets = powerUpMarks[3];
        lanes.Button_ExtraChance = powerUpMarks[4];
        lanes.Done_ExtraChance = powerUpMarks[5];
        // Each wave has three parallel arrays of equal length for objects, heights and lanes. The
        // first wave is two little ships at 0.7 in lanes 0 and 2, and the fourth wave is two coins
        // at 0.6 in lanes 1 and 3.
        lanes.objects = new[] { little, little };
        lanes.lerpToHeightsPercent = new[] { 0.7f, 0.7f };
        lanes.lanes = new[] { 0, 2 };
        lanes.wave2 = new[] { strong };
        lanes.wave2heights = new[] { 0.75f };
        lanes.wave2lanes = new[] { 1 };
        lanes.wave3 = new[] { little };
        lanes.wave3heights = new[] { 0.2f };
        lanes.wave3lanes = new[] { 3 };
        lanes.wave4 = new[] { coin, coin };
        lanes.wave4heights = new[] { 0.6f, 0.6f };
        lanes.wave4lanes = new[] { 1, 3 };
        // Reference sizes equal to this screen's, so GetScale gives 1.
        proportions.ResLengthScreen = 85.4f / 7;
        proportions.ResHeightScreen = 48f / 7;
        proportions.fontDivider = 1281;
        proportions.ResYBeam = -1.75f;
        proportions.ResBeamScale = new Vector3(6, 0.1f, 1);
        proportions.ResTurretScale = new Vector3(1, 1, 1);
        // These scales repeat the prefab scales set above: little 0.8, middle 0.9, strong 1, mega
        // (2, 1, 1), shots 0.3 and coin 0.6.
        proportions.ResLittleScale = new Vector3(0.8f, 0.8f, 1);
        proportions.ResMiddleScale = new Vector3(0.9f, 0.9f, 1);
        proportions.ResStrongScale = new Vector3(1, 1, 1);
        proportions.ResMegaScale = new Vector3(2, 1, 1);
        proportions.ResCannonBallScale = new Vector3(0.3f, 0.3f, 1);
        proportions.ResAlienBulletScale = new Vector3(0.3f, 0.3f, 1);
        proportions.ResCoinScale = new Vector3(0.6f, 0.6f, 1);
        // The single-lane spawn table has four entries. The empty weight array has four slots to
        // match it, and the time range below has two slots, like its start and end pairs.
        laneObjects.spawnableObjectsSingleLane = new[] { little, middle, strong, coin };
        laneObjects.spawnWeightSingle = new float[4];
        laneObjects.spawnWeightSingleStart = new[] { 3f, 2f, 1f, 1f };
        laneObjects.spawnWeightSingleEnd = new[] { 2f, 2f, 2f, 1f };
        laneObjects.nothingWeightSingleStart = 2;
        laneObjects.nothingWeightSingleEnd = 1;
        laneObjects.spawnTimeRangeSingle = new float[2];
        laneObjects.spawnTimeRangeSingleStart = new[] { 3f, 6f };
        laneObjects.spawnTimeRangeSingleEnd = new[] { 1.5f, 3f };
        // Only mega spawns across two lanes, with weight 1 against a nothing weight of 3.
        laneObjects.spawnableObjectsTwoLane = new[] { mega };
        laneObjects.spawnWeightTwo = new[] { 1f };
        laneObjects.nothingWeightTwo = 3;
        laneObjects.spawnTimeRangeTwo = new[] { 8f, 14f };
        laneObjects.escalationTime = 120;
        laneObjects.speedMult = 1;
        laneObjects.speedStart = 0.8f;
        laneObjects.speedEnd = 1.6f;
        laneObjects.alienBulletSpeedStart = 1;
        laneObjects.alienBulletSpeedEnd = 1.5f;
        laneObjects.empStart = 0;
        laneObjects.empEnd = 0.25f;
        laneObjects.overlapMult = 1;

        // The planet, its atmosphere and the stars.
        GameObject planetObject = new GameObject("Planet");
        // The planet sits at y −5, and its scaler anchors it to the bottom of the screen.
        planetObject.transform.position = new Vector3(0, -5, 0);
        ScaleWithScreen planetScaler = planetObject.AddComponent<ScaleWithScreen>();
        planetScaler.anchor = ScaleWithScreen.Anchor.Bottom;
        planetScaler.ResWidth = 13;
        planetScaler.ResTall = 13;
        ui.Planet = planetObject;
        GameObject surface = new GameObject("Surface");
        surface.transform.SetParent(planetObject.transform);
        Atmosphere atmosphere = new GameObject("Atmosphere").AddComponent<Atmosphere>();
        atmosphere.transform.SetParent(planetObject.transform);
        atmosphere.resolution = 16;
        atmosphere.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        atmosphere.mat = new Material();
        atmosphere.zOffset = 1;
        atmosphere.mult = 1;
        GeneratePlanet generator = surface.AddComponent<GeneratePlanet>();
        generator.planets = planets;
        generator.clouds = clouds;
        generator.atmosphereColors = new[] { new Color(0.4f, 0.7f, 1f), new Color(1f, 0.7f, 0.4f), new Color(0.8f, 0.9f, 1f) };
        // Only the first planet, Grassland at index 0, starts available, and it is the one
        // selected.
        generator.available = new[] { true, false, false };
        generator.index = 0;
        // Set in the scene, so the first frame paints the chosen planet and names its sector.
        generator.newPlanet = true;
        // The 100 by 100 textures match each planet's xy of {100, 100}, and the star texture below
        // matches stars.xy.
        generator.tex2D = new Texture2D(100, 100);
        generator.tex2D2 = new Texture2D(100, 100);
        generator.atmosphere = atmosphere;
        GameObject starsObject = new GameObject("Stars");
        GenerateStars starPainter = starsObject.AddComponent<GenerateStars>();
        starPainter.stars = stars;
        starPainter.tex2D = new Texture2D(100, 100);
        // SpriteFromTex links both painters to their renderers: the planet's on the surface object
        // and the stars' on the stars object.
        SpriteFromTex sprites = surface.AddComponent<SpriteFromTex>();
        sprites.plan = generator;
        sprites.star = starPainter;
        sprites.planRend = surface.AddComponent<SpriteRenderer>();
        sprites.starRend = starsObject.AddComponent<SpriteRenderer>();
        proportions.Stars = starsObject;
        proportions.Earth = planetObject;
        // The halo is given the planet as the target of both followpoint and anchorAtPoint.
        GameObject halo = SpriteObject("PlanetHalo", null);
        halo.AddComponent<followpoint>().thing = planetObject;
        halo.AddComponent<anchorAtPoint>().reference = planetObject;
        GameObject ground = SpriteObject("Ground", null);
        LevelUI level = ground.AddComponent<LevelUI>();
        // The ground sits at 5% of the screen height, spans the full width and is 10% tall.
        level.yAnchorPercent = 0.05f;
        level.widthPercent = 1;
        level.heightPercent = 0.1f;
        level.mult = 1;
        Icon icon = new GameObject("RingIcon").AddComponent<Icon>();
        icon.ResolutionIcon = 32;
        icon.mat = new Material();

        // Planetarium image and the planet entries.
        GameObject planetImage = Ui("PlanetariumPlanet", planetarium.transform);
        planetImage.AddComponent<Image>();
        ImageOn("clouds", planetImage);
        ImageFromSO fromSO = planetImage.AddComponent<ImageFromSO>();
        fromSO.genPlanet = generator;
        fromSO.percentOfScreenX = 0.6f;
        fromSO.multX = 100;
        fromSO.multY2 = 1;
        fromSO.multY = 50;
        UiButton("LeftPlanet", planetarium, ui.LeftPlanet);
        UiButton("NewPlanet", planetarium, generator.NewPlanet);
        // Planets go two to a page by p / 2, so planets 0 and 1 land on Page0 and planet 2 on
        // Page1. Page1 starts hidden.
        GameObject[] page = { Ui("Page0", configPlanets.transform), Ui("Page1", configPlanets.transform) };
        page[1].SetActive(false);
        pages.pages = page;
        // Both arrays are sized to the planet count of 3 and filled by index in the loop.
        managePlanets.activateButtons = new GameObject[planets.Length];
        managePlanets.activateToggles = new GameObject[planets.Length];
        for (int p = 0; p < planets.Length; p++)
        {
            GameObject entry = Ui("Entry " + planets[p].name, page[p / 2].transform);
            Toggle toggle = Ui("Toggle " + planets[p].name, entry.transform).AddComponent<Toggle>();
            // The listener ignores the new bool value and calls Toggle.
            toggle.onValueChanged.AddListener(_ => managePlanets.Toggle());
            managePlanets.activateToggles[p] = toggle.gameObject;
            // The unlock button is named after its planet, e.g. "Grassland", which is the name
            // Host's "click" command looks up.
            managePlanets.activateButtons[p] = UiButton(planets[p].name, entry, managePlanets.Unlock).gameObject;
            GameObject entryIcon = Ui("Icon " + planets[p].name, entry.transform);
            entryIcon.AddComponent<SpriteRenderer>();
            entryIcon.AddComponent<PlanetFromSO>().planet = planets[p];
        }

        // Difficulty bars and the customization sliders.
        ConfigDifficulty bars = Ui("Bars", difficulty.transform).AddComponent<ConfigDifficulty>();
        bars.barColors = new[] { new Color(0, 0.6f, 0.1f), new Color(0.6f, 0.6f, 0), new Color(0.7f, 0.4f, 0), new Color(0.7f, 0, 0) };
        bars.mat = new Material();
        DifficultySelect select = Ui("DifficultySelect", difficulty.transform).AddComponent<DifficultySelect>();
        select.config = bars;
        select.obj = ImageOn("Marker", difficulty).gameObject;
        select.center = new Material();
        // The array order matches the button names Bar0 to Bar3.
        UnityAction[] pick = { select.Difficulty0, select.Difficulty1, select.Difficulty2, select.Difficulty3 };
        for (int d = 0; d < 4; d++) UiButton("Bar" + d, difficulty, pick[d]);
        GameObject speed = Ui("Speed", customization.transform);
        // The speed slider starts at 2, and the EMP slider keeps its default value.
        speed.AddComponent<Slider>().value = 2;
        speed.AddComponent<SetSpeed>();
        GameObject emp = Ui("EMP", customization.transform);
        emp.AddComponent<Slider>();
        emp.AddComponent<SetEMPFrequency>();

        // Shop, market and store controls.
        UiButton("BuyBeam", powerUp, powerUps.BuyBeam);
        UiButton("BuyCannonballs", powerUp, powerUps.BuyCannonballs);
        UiButton("BuyExtraLife", powerUp, powerUps.BuyExtraLife);
        // Purchaser and CoinsForAd are each given the object of one of their own buttons.
        purchaser.NoAdsObj = UiButton("BuyNoAds", market, purchaser.BuyNoAds).gameObject;
        UiButton("Buy100Coins", market, purchaser.Buy100Coins);
        UiButton("Buy250Coins", market, purchaser.Buy250Coins);
        UiButton("Buy500Coins", market, purchaser.Buy500Coins);
        UiButton("Buy1000Coins", market, purchaser.Buy1000Coins);
        UiButton("Buy2500Coins", market, purchaser.Buy2500Coins);
        UiButton("RestorePurchases", market, purchaser.RestorePurchases);
        coinsForAd.watchObject = UiButton("WatchAd", market, coinsForAd.WatchIt).gameObject;
        GameObject kaboomSound = new GameObject("KaboomSound");
        // A null name puts the source on kaboomSound itself, the same object that carries
        // SourceDestroy.
        Source(null, kaboomSound, kaboomClip, false);
        UiButton("Kaboom", mainMenu, kaboomSound.AddComponent<SourceDestroy>().StartIt);

        // This runs after all wiring is done. Only the main menu and the tutorial card stay
        // active, so the first printout names just those two screens.
        foreach (GameObject s in screen) s.SetActive(s == mainMenu || s == tutorialCard);
    }

    /// <summary>
    /// Every UI object gets a RectTransform, and PrintScreen's sprite section relies on it. A null
    /// parent leaves the object at the root, as the canvas is.
    /// </summary>
    static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Texts that scripts fill in later start with an empty string.
    /// </summary>
    static Text TextOn(string name, GameObject parent, string text)
    {
        Text t = Ui(name, parent.transform).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each image gets its own blank sprite.
    /// </summary>
    static Image ImageOn(string name, GameObject parent)
    {
        Image image = Ui(name, parent.transform).AddComponent<Image>();
        image.sprite = BlankSprite();
        return image;
    }

    /// <summary>
    /// Host.Click finds the button by this name and invokes the handler through onClick.
    /// </summary>
    static Button UiButton(string name, GameObject parent, UnityAction handler)
    {
        Button button = Ui(name, parent.transform).AddComponent<Button>();
        button.onClick.AddListener(handler);
        return button;
    }

    /// <summary>
    /// The button's object is named after its function, and it goes on the UI layer with a
    /// BoxCollider that ActiveButton requires to be enabled.
    /// </summary>
    static UIObject WorldButton(GameObject screen, UIObject.Function function, float percentX, float percentY)
    {
        GameObject go = Ui(function.ToString(), screen.transform);
        go.layer = UILayer;
        // With 480 by 854 the half-width is 5 × 480 / 854 ≈ 2.81 world units. x then runs from
        // −2.81 at 0 to 2.81 at 1, y runs from −5 to 5, and (0.5, 0.6) maps to (0, 1, −5).
        float halfWidth = 5f * Screen.width / Screen.height;
        go.transform.position = new Vector3(percentX * 2 * halfWidth - halfWidth, percentY * 10 - 5, -5);
        go.transform.localScale = Vector3.one * ButtonScale;
        go.AddComponent<BoxCollider>();
        ScaleUIWorld place = go.AddComponent<ScaleUIWorld>();
        place.space = ScaleUIWorld.Space.World;
        place.ResScale = ButtonScale;
        place.percentX = percentX;
        place.percentY = percentY;
        place.signX = 1;
        UIObject button = go.AddComponent<UIObject>();
        button.fcn = function;
        return button;
    }

    /// <summary>
    /// Each call makes a new 100 by 100 texture and a sprite with a centred pivot.
    /// </summary>
    static Sprite BlankSprite() => UnityEngine.Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));

    static GameObject SpriteObject(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.AddComponent<SpriteRenderer>().sprite = BlankSprite();
        return go;
    }

    /// <summary>A ship: collider, health and layer on the root; one damage part per life, then the main sprite last.</summary>
    static GameObject Ship(string name, GameObject prefabs, int life, float scale)
    {
        // The root is on AlienLayer. For example, strong with a life of 3 gets damage0, damage1
        // and damage2, and mega also gets left and right parts before the main "ship" sprite, so
        // that sprite stays last.
        GameObject ship = new GameObject(name) { layer = AlienLayer };
        ship.transform.SetParent(prefabs.transform);
        ship.transform.localScale = new Vector3(scale, scale, 1);
        ship.AddComponent<SphereCollider>();
        ship.AddComponent<AlienHealth>().life = life;
        for (int d = 0; d < life; d++) SpriteObject("damage" + d, ship);
        if (name == "mega")
        {
            SpriteObject("left", ship).transform.localPosition = new Vector3(-0.7f, -0.3f, 0);
            SpriteObject("right", ship).transform.localPosition = new Vector3(0.7f, -0.3f, 0);
        }
        SpriteObject("ship", ship);
        return ship;
    }

    static GameObject Pickup(string name, GameObject prefabs, float scale)
    {
        // Coins and enemy shots are sprites on AlienLayer with a sphere collider.
        GameObject go = SpriteObject(name, prefabs);
        go.layer = AlienLayer;
        go.transform.localScale = new Vector3(scale, scale, 1);
        go.AddComponent<SphereCollider>();
        return go;
    }

    /// <summary>
    /// The clip is mono at 44100 Hz, with the sample count truncated, e.g. 0.2 s gives 8820
    /// samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    static AudioSource Source(string name, GameObject owner, AudioClip clip, bool play)
    {
        // A null name puts the source on the owner. Otherwise a named child object is made to hold
        // it.
        GameObject go = owner;
        if (name != null)
        {
            go = new GameObject(name);
            go.transform.SetParent(owner.transform);
        }
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = clip;
        // play both loops the source and starts it at once; playOnAwake stays off either way.
        source.loop = play;
        if (play) source.Play();
        return source;
    }

    static ScriptablePlanet Planet(string name, Color c1, Color c2, Color c3, Color c4)
    {
        ScriptablePlanet planet = ScriptableObject.CreateInstance<ScriptablePlanet>();
        planet.name = name;
        planet.mat = new Material();
        planet.perlin = new[] { new ScriptablePlanet.Perlin { zoom = 20, amplitude = 1 }, new ScriptablePlanet.Perlin { zoom = 7, amplitude = 0.5f } };
        planet.color1 = c1;
        planet.color2 = c2;
        planet.color3 = c3;
        planet.color4 = c4;
        // The third and second colours are reused for the turret, and all four form
        // turretBaseColor.
        planet.turretBase = c3;
        planet.turretTurret = c2;
        planet.turretBaseColor = new[] { c1, c2, c3, c4 };
        planet.value = 0.45f;
        planet.valueRange = 0.05f;
        planet.gap = 0.1f;
        planet.xy = new[] { 100, 100 };
        return planet;
    }

    static ScriptablePlanet Clouds(string name)
    {
        // Clouds are white at alpha 0.9 and 0.4, with the other two colours clear.
        ScriptablePlanet clouds = Planet(name, new Color(1, 1, 1, 0.9f), new Color(1, 1, 1, 0.4f), Color.clear, Color.clear);
        // One noise layer with an offset and a rate replaces the two layers from Planet, and value
        // is raised from 0.45 to 0.5.
        clouds.perlin = new[] { new ScriptablePlanet.Perlin { zoom = 12, amplitude = 1, offset = 500, rate = 0.5f } };
        clouds.value = 0.5f;
        return clouds;
    }
}
