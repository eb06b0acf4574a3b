/*
 * Splits the screen width into equal lanes, places one turret in each lane and turns touches into
 * shots through a BulletSpawn component. It also runs a scripted four-wave tutorial and timed
 * power-ups paid for from PlayerPrefs counters. Start only caches other components and leaves
 * ready false. Begin must run before Update can fire, because it builds scrProp, the beam, the
 * turrets, spawnScript and the lane arrays that Update reads. Update first steps the tutorial
 * state machine, then returns early unless ready is set and time is running. After that it
 * positions the beam and routes newly begun touches to lanes.
 */
using UnityEngine;
using System.Collections;

public class Lanes : MonoBehaviour
{
	/// <summary>
	/// True while the matching power-up is active. The Enable and Disable methods set HighBeam and
	/// MegaBullets, and Update reads ExtraChance to choose uifcns.maxTries.
	/// </summary>
	public bool PowerUp_HighBeam;
	public bool PowerUp_MegaBullets;
	public bool PowerUp_ExtraChance;
	public bool PowerUp_DoubleCoins;
	public GameObject Button_HighBeam;
	public GameObject Done_HighBeam;
	public GameObject Button_MegaBullets;
	public GameObject Done_MegaBullets;
	public GameObject Button_ExtraChance;
	public GameObject Done_ExtraChance;
	public AnimationCurve cannonCurve;
	PowerUpManager pwr;
	public GameObject left, left1;
	public UnityEngine.UI.Text leftText,leftText1;
	// How will we control it? Taps and the like
	public bool holdOne = false;
	/// <summary>
	/// Counts down in seconds from beamTimer while the high beam is active; its rounded value is
	/// shown in leftText1.
	/// </summary>
	public float beamTimerElapsed = 0;
	public float beamTimer = 30f;

	/// <summary>
	/// Counts down from bulletsTimer while mega bullets are active; its rounded value is shown in
	/// leftText.
	/// </summary>
	public float bulletTimerElapsed = 0;
	public float bulletsTimer = 10f;

	/// <summary>
	/// PlayerPrefs key. Begin runs the tutorial when the value is 0 or absent and skips it when the
	/// value is 1; Update writes 1 once the tutorial ends.
	/// </summary>
	string doneTutorial = "tutorial";

	public int framesToWait = 3;

	public float[] AlienBulletSpawnTime = new float[2];

	[HideInInspector] public ScreenProportions scrProp;

	//  The number of cannons
	//  This determines how much screen space each cannon has
	public int laneCount;
	// X positions on screen for the cannon to shoot
	[HideInInspector] public float[] arrLaneXPos;
	/// <summary>
	/// Holds laneCount+1 x positions spread evenly from worldLeft to worldRight. GetLaneFromClick
	/// uses them to find which lane a touch fell in.
	/// </summary>
	[HideInInspector] public float[] arrLaneBoundariesXPos;
	/// <summary>
	/// Holds the midpoints between neighbouring lane centres, laneCount-1 entries in all.
	/// </summary>
	[HideInInspector] public float[] arrLaneMegaXPos;
	// Y position of top and bottom
	public float worldTopNoMod;
	/// <summary>
	/// Screen top raised by screenPercentYOffset (or the TwoLanes variant) times half the screen
	/// height. Update copies worldTopMod into gameData.top.
	/// </summary>
	public float worldTopMod;
	public float worldTopModTwoLanes;
	public float worldBottom;
	/// <summary>
	/// Left and right world edges of the screen, taken from the bottom-left and top-right corners
	/// in Begin.
	/// </summary>
	float worldLeft, worldRight;
	// How far away from clicks a finger has to be tro do something
	public float deadzonePercent = 0.01f;
	// How big will our bullet be
	public float bulletRadius = 0.01f;
	// What sprite do we look for to associate with a bullet
	public Sprite bulletSprite;
	// How much longer to tick my input
	int framesWaited;

	/// <summary>
	/// Tutorial captions in display order: nextText (wave 0→1), thirdToLastText (1→2),
	/// secondToLastText (2→3), lastText (3→4), now (4→5).
	/// </summary>
	string text=string.Empty, nextText = "Tap your cannons\nto eliminate\nthe alien ships.\n\nStop the INVASION\non our world!";
	string thirdToLastText = "A strong ship\nis approaching!\n\nIts bullet causes\na BLACKOUT\non collision.\nTake it down!";
	string secondToLastText = "Do NOT shoot\nthe blue ship!\nShooting it causes\na BLACKOUT.\n\nOur satellite\nwill overcharge it.";
	string lastText = "Shoot to collect\nthe glowing dust.\n\nThis can be used\nto reach other worlds\nand develop power-ups.";
	string now = "Tap to\nleave the simulator\nand begin\ndefending colonies.";
	// Sounds
	public AudioClip clipPhazer;
	public AudioClip clipCannon;
	public AudioClip clipKaboom;
	GameObject bulletObject;

	public GameData gameData;


	bool mayFire;
	bool attemptedFire;
	public GameObject turret;
	public ManageShoot[] turrets;
	/// <summary>
	/// inputBottomYOffset is scaled by heightScreen/ResHeightScreen into bottomYOffset, which
	/// raises worldBottom. turretYOffset is added to the screen bottom without scaling.
	/// </summary>
	public float inputBottomYOffset;
	float bottomYOffset;
	public float turretYOffset;
	float turretY;
	public float alienBulletYOffset;

	 
	public GameObject test;
	GameObject temp;

	BulletSpawn spawnScript;
	UIFunctions uifcns;

	public bool ready = false;

	public GameObject Beam;
	public GameObject AlienBullet;
	[HideInInspector] public GameObject beamObject;
	public float BeamYPercentPowerOff;
	[HideInInspector] public float AboveBeamOffset;
	Vector3 tempBeamPos;

	public float screenPercentYOffset;
	public float screenPercentYOffsetTwoLanes;
	/// <summary>
	/// Only touches whose screen y is below Screen.height * percent count as shots.
	/// </summary>
	public float percent;
	Touch[] myTouches;

	public GameObject holder;

	public float spawnHeightPercent;

	/// <summary>
	/// Parallel arrays for the first tutorial wave. SpawnShip reads entry x of objects,
	/// lerpToHeightsPercent and lanes together, so the two other arrays need at least as many
	/// entries as objects.
	/// </summary>
	public GameObject[] objects;
	public float[] lerpToHeightsPercent;
	public int[] lanes;

	public GameObject[] wave2;
	public float[] wave2heights;
	public int[] wave2lanes;

	public GameObject[] wave3;
	public float[] wave3heights;
	public int[] wave3lanes;

	public GameObject[] wave4;
	public float[] wave4heights;
	public int[] wave4lanes;

	GeneratePlanet plan;

    private ScoreTracker scoreTracker;
    AlienBulletSpawn pew;

    Vector2 onDownMousePos;

	public AudioClip beamClip;

	public GameObject tutorialStart;
	public GameObject tutorial;

	[HideInInspector] public string littleName = "little(Clone)";
	[HideInInspector] public string middleName = "middle(Clone)";
	[HideInInspector] public string strongName = "strong(Clone)";
	[HideInInspector] public string megaName = "mega(Clone)";
	[HideInInspector] public string megaLeft = "left";
	[HideInInspector] public string megaRight = "right";
	[HideInInspector] public string pewName = "pew(Clone)";
	[HideInInspector] public string coinName = "coin(Clone)";


	[HideInInspector] public MainAudio mainAudio;
	public GameObject parent;
	public UnityEngine.UI.Text introText, tutorialText;

	/// <summary>
	/// Tutorial step, 0 to 5, advanced by Update.
	/// </summary>
	int wave;
	/// <summary>
	/// Becomes true after the first mouse-up, so the release that opened the game does not also
	/// close the tutorial start screen.
	/// </summary>
	bool releasedOnce;

	public bool runningTutorial = false;

	
	/// <summary>
	/// While true, Update skips firing for touches. Begin clears it.
	/// </summary>
	public bool waitFrame;

	public UnityEngine.UI.Text scoreText;
    public float beamYPercentPowerUp;

    /// <summary>
    /// Hidden every frame while the tutorial runs and shown again when it ends.
    /// </summary>
    public GameObject obj1,obj2,obj3,obj4;

    // Start is called before the first frame update
    void Start()
    {
        scoreTracker = FindObjectOfType<ScoreTracker>();
        uifcns = FindObjectOfType<UIFunctions>();
        plan = FindObjectOfType<GeneratePlanet>();
		pwr = FindObjectOfType<PowerUpManager> ();
        ready = false;
        Application.targetFrameRate = 120;
        holdOne = false;
        releasedOnce = false;
    }
	/// <summary>
	/// Spends one stored extra life. A count of 2 becomes 1 and the method returns true; a count of
	/// 0 is left as it is and the method returns false.
	/// </summary>
	public bool PowerUp_ExtraLife() {
		if (PlayerPrefs.GetInt(pwr.PowerUp_ExtraLife) >= 1) {
			PlayerPrefs.SetInt (pwr.PowerUp_ExtraLife, PlayerPrefs.GetInt (pwr.PowerUp_ExtraLife) - 1);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Starts the countdown only when the beam is off, so two coroutines never count down the same
	/// timer.
	/// </summary>
	public void PowerUp_ClickBeam(){
		if (!PowerUp_HighBeam) {
			StartCoroutine (IEnumPowerUpBeam ());
		}
	}
	public void PowerUp_ClickBullets(){
		if (!PowerUp_MegaBullets) {
			StartCoroutine (IEnumPowerUpBullets ());
		}
	}
	/// <summary>
	/// Resets the timer, then tries to enable the beam, which can fail if none are in stock. Only
	/// on success does it count down one frame at a time. With beamTimer 30 it shows 30, then lower
	/// values, and stops once the timer drops below 0, before disabling the beam.
	/// </summary>
	IEnumerator IEnumPowerUpBeam() {
		beamTimerElapsed = beamTimer;
		EnablePowerUp_HighBeam ();
		if (PowerUp_HighBeam) {
			while (beamTimerElapsed >= 0) {
				leftText1.text = Mathf.RoundToInt (beamTimerElapsed).ToString ();
				beamTimerElapsed -= Time.deltaTime;
				yield return null;
			}
			DisablePowerUp_HighBeam ();
		}
		yield return null;
	}
	/// <summary>
	/// Same flow as the beam countdown, using bulletsTimer (10 s by default) and the mega-bullet
	/// flag and indicator.
	/// </summary>
	IEnumerator IEnumPowerUpBullets() {
		bulletTimerElapsed = bulletsTimer;
		EnablePowerUp_MegaBullets ();
		if (PowerUp_MegaBullets) {
			while (bulletTimerElapsed >= 0) {
				leftText.text = Mathf.RoundToInt (bulletTimerElapsed).ToString ();
				bulletTimerElapsed -= Time.deltaTime;
				yield return null;
			}
			DisablePowerUp_MegaBullets ();
		}
		yield return null;
	}
	/// <summary>
	/// Clears the flag and hides the indicator, but only if the beam is active.
	/// </summary>
	void DisablePowerUp_HighBeam () {
		if (PowerUp_HighBeam) {
			PowerUp_HighBeam = false;
			left1.SetActive (false);
		}
	}
	void DisablePowerUp_MegaBullets () {
		if (PowerUp_MegaBullets) {
			PowerUp_MegaBullets = false;
			left.SetActive (false);
		}
	}
	/// <summary>
	/// Spends one beam from the PlayerPrefs count stored under pwr.PowerUp_Beam. With a count of 0,
	/// nothing changes and the flag stays false.
	/// </summary>
	void EnablePowerUp_HighBeam () {
		if (!PowerUp_HighBeam) {
			if (PlayerPrefs.GetInt (pwr.PowerUp_Beam) >= 1) {
				left1.SetActive (true);
				PowerUp_HighBeam = true;
				PlayerPrefs.SetInt (pwr.PowerUp_Beam, PlayerPrefs.GetInt (pwr.PowerUp_Beam) - 1);
			}
		}
	}
	/// <summary>
	/// Spends one item from the count stored under pwr.PowerUp_Cannonballs. With a count of 0, the
	/// power-up stays off.
	/// </summary>
	void EnablePowerUp_MegaBullets () {
		if (!PowerUp_MegaBullets) {
			if (PlayerPrefs.GetInt (pwr.PowerUp_Cannonballs) >= 1) {
				left.SetActive (true);
				PowerUp_MegaBullets = true;
				PlayerPrefs.SetInt (pwr.PowerUp_Cannonballs, PlayerPrefs.GetInt (pwr.PowerUp_Cannonballs) - 1);
			}
		}
	}
	public void EnablePowerUp_DoubleCoins () {
		
	}
	public void Begin(){
		waitFrame = false;
		

        
		// Stopping the countdown coroutines skips the Disable calls at their ends, so both
		// power-ups are switched off explicitly right after.
		StopAllCoroutines ();


		DisablePowerUp_HighBeam ();
		DisablePowerUp_MegaBullets ();
        // New empty parent for the beam, the turrets and the BulletSpawn. It is handed to
        // UIFunctions as well.
        holder = new GameObject();
        FindObjectOfType<UIFunctions>().holder = holder;
		scrProp = GetComponent<ScreenProportions>();


        beamObject = Instantiate(Beam);
		// The beam's reference-resolution y is scaled by heightScreen/ResHeightScreen to match the
		// current screen.
		beamObject.transform.position = Vector3.up * scrProp.ResYBeam * (scrProp.heightScreen / scrProp.ResHeightScreen);
		beamObject.transform.localScale = scrProp.GetScaleBeam();
        beamObject.gameObject.SetActive(false);
        beamObject.transform.SetParent(holder.transform);
        AboveBeamOffset = scrProp.GetScale(scrProp.ResStrongScale).y * 0.03f;

        bottomYOffset = inputBottomYOffset * (scrProp.heightScreen / scrProp.ResHeightScreen);

        // calculate some screen dimensions based off of how many lanes there are
        int arrBoundCount = laneCount+1; // number of lanes plus the world borders (left and right)
        arrLaneBoundariesXPos = new float[arrBoundCount];
        arrLaneXPos = new float[laneCount];
        turrets = new ManageShoot[laneCount];


        // The camera position is converted to screen space. Adding half the width and height gives
        // the top-right corner, subtracting them gives the bottom-left, and ScreenToWorldPoint
        // maps both back to world space.
        Vector3 cameraWorldPos = UnityEngine.Camera.main.WorldToScreenPoint(UnityEngine.Camera.main.gameObject.transform.position);

        // this is some local variables just to make calculations easier to read
        Vector3 halfWidth = Vector3.right * Screen.width * 0.5f;
        Vector3 halfHeight = Vector3.up * Screen.height * 0.5f;
        Vector3 topWorldPos = UnityEngine.Camera.main.ScreenToWorldPoint(cameraWorldPos + halfWidth + halfHeight);
        // With screenPercentYOffset 0.1, the top moves 10% of half the screen height above the
        // visible top.
        Vector3 topWorldPosMod = UnityEngine.Camera.main.ScreenToWorldPoint(cameraWorldPos + halfWidth + halfHeight + (halfHeight*screenPercentYOffset));
        Vector3 topWorldPosModTwoLanes = UnityEngine.Camera.main.ScreenToWorldPoint(cameraWorldPos + halfWidth + halfHeight + (halfHeight*screenPercentYOffsetTwoLanes));
        Vector3 bottomWorldPos = UnityEngine.Camera.main.ScreenToWorldPoint(cameraWorldPos - halfWidth - halfHeight);
        // find out some border screen values
        worldTopNoMod = topWorldPos.y;
        worldTopMod = topWorldPosMod.y;
        worldTopModTwoLanes = topWorldPosModTwoLanes.y;
        worldBottom = bottomWorldPos.y + bottomYOffset;

        turretY = bottomWorldPos.y + turretYOffset;
        worldRight = topWorldPos.x;
        worldLeft = bottomWorldPos.x;

        // lane boundaries are evenly spaced based on the number of turrets there are
        for (int x = 0; x < arrBoundCount; x++) {
			Debug.Log (x);
            arrLaneBoundariesXPos[x] = ReturnXPos(x,arrBoundCount);
        }
        // the actual lane positions are evenly spaced between the lane boundaries above
        for (int x = 0; x < laneCount; x++) {
            // Each lane centre lies halfway between its two boundaries. The turret is placed there
            // at turretY and named by its lane index.
            arrLaneXPos[x] = Mathf.Lerp(arrLaneBoundariesXPos[x], arrLaneBoundariesXPos[x + 1], 0.5f);
            turrets[x] = Instantiate(turret,Vector3.up * turretY + Vector3.right * arrLaneXPos[x],Quaternion.identity).GetComponent<ManageShoot>();
			Debug.Log (turrets [x].transform.localScale);
            turrets[x].transform.localScale = scrProp.GetScale(scrProp.ResTurretScale);
			Debug.Log (scrProp.GetScale (scrProp.ResTurretScale));
			Debug.Log (turrets [x].transform.localScale);
            turrets[x].name = x.ToString();
            turrets[x].transform.SetParent(holder.transform);
        }
        plan.updateTurrets = true;
        // the boundaries between lanes are used to determine if someone is trying to shoot in a lane
        arrLaneMegaXPos = new float[laneCount - 1];
        for (int x = 0; x < laneCount - 1; x++) {
            arrLaneMegaXPos[x] = Mathf.Lerp(arrLaneXPos[x], arrLaneXPos[x + 1], 0.5f);
        }



        // The BulletSpawn gets a reference back to this component before spawnScript caches it.
        holder.AddComponent<BulletSpawn>().lanes = this;
        spawnScript = holder.GetComponent<BulletSpawn>();

		waitFrame = false;

		mainAudio = FindObjectOfType<MainAudio>();
        mayFire = false;
        attemptedFire = false;
        wave = 0;
        // A stored value other than 0 or 1 matches neither branch, so ready stays false.
        if (PlayerPrefs.GetInt(doneTutorial,0) == 0)
        {
            runningTutorial = true;
            tutorialText.enabled = true;
            tutorialStart.SetActive(true);
        }
        else if (PlayerPrefs.GetInt(doneTutorial, 0) == 1)
        {
            runningTutorial = false;
            tutorialText.enabled = false;
            tutorialStart.SetActive(false);
            ready = true;
            GetComponent<LaneObjectsScript>().StartFunction();
        }

    }
    /// <summary>
    /// Moves one ship from spawn height down to its target height in its lane. x = worldMid.x -
    /// worldRight.x + (0.125 + lane*0.25) * 2 * worldRight.x; with worldMid.x 0 and worldRight.x 5,
    /// lane 0 lands at -3.75 and lane 3 at 3.75, so there are four fixed lanes. Each frame the ship
    /// covers deltaTime*speed of the remaining distance, so it eases in. The loop ends when using
    /// the transform throws, which happens once the ship has been destroyed.
    /// </summary>
    IEnumerator SpawnShip(int index, GameObject[] objects, float[] heights, int[] lanes, float speed)
    {
        Vector3 start = ((scrProp.worldMid.x - scrProp.worldRight.x)*Vector3.right)+(0.125f+(lanes[index]*0.25f))*scrProp.worldRight.x * 2f * Vector3.right+ ((scrProp.worldMid.y-scrProp.worldUp.y)*Vector3.up)+(Vector3.up*spawnHeightPercent*scrProp.worldUp.y * 2f);
        Vector3 end = ((scrProp.worldMid.x - scrProp.worldRight.x) * Vector3.right) + (0.125f + (lanes[index] * 0.25f)) * scrProp.worldRight.x * 2f * Vector3.right + ((scrProp.worldMid.y - scrProp.worldUp.y) * Vector3.up) + (Vector3.up * heights[index] * scrProp.worldUp.y * 2f);
        GameObject obj = Instantiate(objects[index], start, Quaternion.identity);
        obj.transform.localScale = scrProp.GetScale(obj.transform.localScale);
        obj.AddComponent<ObjectMoving>();
        // Update waits until parent has no children, meaning every ship is gone, before starting
        // the next wave.
        obj.transform.parent = parent.transform;
        bool shipAlive = true;
		while (shipAlive) {
            try
            {
                obj.transform.position = Vector3.Lerp(obj.transform.position, end, Time.deltaTime * speed);
            }
            catch
            {

                shipAlive = false;
            }
            yield return null;
		}
        yield return null;
    }
    // Update is called once per frame
    void Update()
    {
        if (runningTutorial)
        {
            scoreText.enabled = false;
            obj1.SetActive(false);
            obj2.SetActive(false);
            obj3.SetActive(false);
            obj4.SetActive(false);
            // During wave 2, the alien bullet's speed is eased toward 0 each frame.
            // GameObject.Find returns null until that bullet exists, and the exception this causes
            // is swallowed.
            if (wave == 2)
            {
                try
                {
                    if(pew==null)
                    {
                        pew = GameObject.Find(pewName).GetComponent<AlienBulletSpawn>();
                    }
                    if (pew != null)
                    {
                        pew.speed = Mathf.Lerp(pew.speed, 0, Time.deltaTime * 0.45f);
                    }
                }
                catch
                {

                }
            }
            introText.text = text;
            // The else-if chain advances at most one wave per frame, and only after all ships of
            // the previous wave are gone.
            if (wave == 1 && parent.transform.childCount == 0)
            {
                for (int x = 0; x < wave2.Length; x++)
                {
                    StartCoroutine(SpawnShip(x, wave2, wave2heights, wave2lanes, 0.5f));
                }
                tutorialText.text = thirdToLastText;
                wave++;
            }
            else if (wave == 2 && parent.transform.childCount == 0)
            {
                // empChance is forced to 1 for the wave-3 ships and set back to 0 when wave 4
                // spawns.
                GetComponent<LaneObjectsScript>().empChance = 1.0f;
                for (int x = 0; x < wave3.Length; x++)
                {
                    StartCoroutine(SpawnShip(x, wave3, wave3heights, wave3lanes, 0.15f));
                }
                ready = false;
                tutorialText.text = secondToLastText;
                wave++;
            }
            else if (wave == 3 && parent.transform.childCount == 0)
            {
                for (int x = 0; x < wave4.Length; x++)
                {
                    StartCoroutine(SpawnShip(x,wave4, wave4heights, wave4lanes,0.2f));
                }
                ready = true;
                tutorialText.text = lastText;
                GetComponent<LaneObjectsScript>().empChance = 0f;
                wave++;
            }
            else if (wave == 4 && parent.transform.childCount == 0)
            {
                tutorialText.text = now;
                wave++;
                ready = false;
            }
            if (Input.GetMouseButtonUp(0))
            {
                // releasedOnce becomes true only after the first mouse-up. This keeps the release
                // that opened the game from also dismissing the tutorial start screen.
                if (uifcns.GameUI.activeSelf && releasedOnce && tutorialStart.activeSelf)
                {
                    tutorialStart.SetActive(false);
                    tutorialText.gameObject.SetActive(true);
                    if (wave == 0)
                    {
                        for (int x = 0; x < objects.Length; x++)
                        {
                            StartCoroutine(SpawnShip(x, objects, lerpToHeightsPercent, lanes, 0.5f));
                        }
                        tutorialText.text = nextText;
                        wave++;
                    }
                    ready = true;
                }
                // Wave 5 is reached once the final caption is shown. The next release unpauses the
                // game, returns to the main menu, restores the hidden UI and stores the tutorial
                // as done.
                if (wave == 5)
                {
                    uifcns.Pause(false);
                    uifcns.MainMenuP();
                    runningTutorial = false;
                    scoreText.enabled = true;
                    tutorialText.enabled = false;
                    obj1.SetActive(true);
                    obj2.SetActive(true);
                    obj3.SetActive(true);
                    obj4.SetActive(true);
                    PlayerPrefs.SetInt(doneTutorial, 1);
                }
                releasedOnce = true;
            }

        }
        // Input and beam placement stop while not ready or while timeScale is 0.5 or lower.
        if (!ready || Time.timeScale<=0.5f) return;

		if (PowerUp_ExtraChance) {
			uifcns.maxTries = 2;
		} else if(!PowerUp_ExtraChance){
			uifcns.maxTries = 1;
		}

		// The beam sits at a fraction of the span from worldBottom to worldTopNoMod. With bottom
		// -5, top 5 and a fraction of 0.3, it sits at y -2.
		if(beamObject!=null&&PowerUp_HighBeam){
			tempBeamPos = beamObject.transform.position;
			tempBeamPos.y = worldBottom + ((worldTopNoMod - worldBottom) * beamYPercentPowerUp);
            beamObject.transform.position = tempBeamPos;
		}else {
			 if(beamObject!=null&&PowerUp_HighBeam==false)
        {
            tempBeamPos = beamObject.transform.position;
            tempBeamPos.y =  worldBottom + ((worldTopNoMod - worldBottom) * BeamYPercentPowerOff);
            beamObject.transform.position = tempBeamPos;

        }
		}
		gameData.top = worldTopMod;
        // This Input detection would change, but it's more or less gonna detect input, decide if it's on the screen, and shoot in the correct direction if it isn't on the z axis
        myTouches = Input.touches;
        onDownMousePos = Input.mousePosition;
        // If there's input...
        if (Input.touchCount != 0) {
            


            if (!holdOne&&!waitFrame)
            {
                // Four indexes on the spawn script are cleared before this frame's touches set new
                // ones.
                for (int x = 0; x < 4; x++)
                {
                    spawnScript.ResetIndex(x);
                }

                for (int x = 0; x < Input.touchCount; x++)
                {
                    // Only touches that began this frame fire, and only while the game UI is shown
                    // with no end, continue or ready panel open.
                    if (myTouches[x].phase == TouchPhase.Began)
                {
                   
                    // Go on its merry path and tell the spawn script to shoot a thing
                    if (myTouches[x].position.y<Screen.height*percent&&Time.timeScale>=0.5f&&!uifcns.EndGameUI.activeSelf&&!uifcns.continueUI.activeSelf&&!uifcns.ReadyUI.activeSelf&&uifcns.GameUI.activeSelf)
                    {
                            
                        {
                            // GetLaneFromClick returns a 1-based lane, so subtracting 1 gives a
                            // 0-based index. A touch outside every boundary returns -1 and passes
                            // -2.
                            spawnScript.SetIndex(GetLaneFromClick(myTouches[x].position)-1);
                        }
                        }
                }
                }
                // Called once per frame, after every new touch has set its index.
                spawnScript.LaunchBullet();
            }

				// holdOne is cleared on every frame that has touches, so it blocks firing for at
				// most one such frame.
				holdOne = false;

        }
            
        // Draws each lane boundary from worldTopMod down to worldBottom as a debug line.
        for (int x =0,count=laneCount+1; x < count; x++ ) {
            Debug.DrawLine(ReturnTopHeight(x,count),ReturnBottomHeight(x,count),Color.white, Time.deltaTime * 0.2f);
        }
    }
    /// <summary>
    /// Finds the first x ≥ 1 whose boundary pair satisfies b[x-1] ≤ click &lt; b[x]. With
    /// boundaries -5, -2.5, 0, 2.5 and 5, a click at 1 gives 3. A click exactly at the right edge
    /// matches nothing and returns -1.
    /// </summary>
    int GetLaneFromClick(Vector3 touchPosition) {
        int result = -1;
        float clickXPos = UnityEngine.Camera.main.ScreenToWorldPoint(touchPosition).x;
        for (int x = 0; x < arrLaneBoundariesXPos.Length;x++) {
            if(x!=0&&clickXPos>=arrLaneBoundariesXPos[x-1]&&clickXPos<(arrLaneBoundariesXPos[x])) {
                result = x;
                break;
            }
        }
        return result;
    }


    /// <summary>
    /// index/(count-1) is the fraction across the screen: index 2 of 5 gives 0.5, the centre.
    /// </summary>
    float ReturnXPos(int index,int count) {
        float center = (float)(index) / (float)(count-1);
        return Mathf.Lerp(worldLeft, worldRight, center);
    }
    /// <summary>
    /// Boundary x from the same fraction, placed at worldTopMod height; ReturnBottomHeight gives
    /// the matching point at worldBottom.
    /// </summary>
    Vector3 ReturnTopHeight(int index, int count) {
        float center = (float)(index) / (float)(count-1);
        return Vector3.Lerp((Vector3.right * worldLeft), (Vector3.right * worldRight), center) + (Vector3.up*worldTopMod);
    }
	Vector3 ReturnBottomHeight(int index, int count) {
		float center = (float)(index) / (float)(count-1);
        return Vector3.Lerp((Vector3.right * worldLeft), (Vector3.right * worldRight), center) + (Vector3.up * worldBottom);
    }
	    
}
