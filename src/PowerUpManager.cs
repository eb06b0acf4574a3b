/*
 * Runs a coin shop for three power-ups whose counts and the coin balance live in PlayerPrefs: buy
 * methods check the balance, add one to a count and deduct the price, and every frame Update
 * rereads the prefs into the labels and shows or hides each power-up's object. Update and the buy
 * methods reach the coin key and timers through objects found in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpManager : MonoBehaviour
{
    private ScoreTracker sc;
    public Text beamText;
    public Text cannonballText;
    public Text extralifeText;

    public Text powerupCoinsLeftText;

    public Text beamCount;
    public Text cannonballCount;
    public Text extraLifeTextContinue;

    private Lanes lanes;

    [HideInInspector] public string PowerUp_Beam = "PowerUp_Beam";
    [HideInInspector] public string PowerUp_Cannonballs = "PowerUp_Cannonballs";
    [HideInInspector] public string PowerUp_ExtraLife = "PowerUp_ExtraLife";
    public GameObject hideExtraLife;
    public GameObject hideBeam;
    public GameObject hideCannonballs;

    // Start is called before the first frame update
    private void Start()
    {
        sc = FindObjectOfType<ScoreTracker>();
        // These reads discard their results and change nothing.
        PlayerPrefs.GetInt(PowerUp_Beam, 0);
        PlayerPrefs.GetInt(PowerUp_Cannonballs, 0);
        PlayerPrefs.GetInt(PowerUp_ExtraLife, 0);
        lanes = FindObjectOfType<Lanes>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Reread every frame, so labels follow any change to the prefs, including purchases made
        // elsewhere.
        beamText.text = PlayerPrefs.GetInt(PowerUp_Beam, 0).ToString();
        cannonballText.text = PlayerPrefs.GetInt(PowerUp_Cannonballs, 0).ToString();
        extralifeText.text = PlayerPrefs.GetInt(PowerUp_ExtraLife, 0).ToString();
        powerupCoinsLeftText.text = PlayerPrefs.GetInt(sc.stringCoin, 0).ToString();
        beamCount.text = PlayerPrefs.GetInt(PowerUp_Beam, 0).ToString();
        cannonballCount.text = PlayerPrefs.GetInt(PowerUp_Cannonballs, 0).ToString();
        extraLifeTextContinue.text = PlayerPrefs.GetInt(PowerUp_ExtraLife, 0).ToString();
        // The object is shown when the count is nonzero and hidden at zero.
        if (PlayerPrefs.GetInt(PowerUp_ExtraLife, 0) == 0)
        {
            hideExtraLife.SetActive(false);
        }

        if (PlayerPrefs.GetInt(PowerUp_ExtraLife, 0) != 0)
        {
            hideExtraLife.SetActive(true);
        }

        // With a zero count and the timer above 0.01, neither branch runs, so the object keeps its
        // current state until the timer falls back.
        if (PlayerPrefs.GetInt(PowerUp_Beam, 0) == 0 && lanes.beamTimerElapsed <= 0.01f)
        {
            hideBeam.SetActive(false);
        }

        if (PlayerPrefs.GetInt(PowerUp_Beam, 0) != 0)
        {
            hideBeam.SetActive(true);
        }

        // Same rule as the beam, using the bullet timer.
        if (PlayerPrefs.GetInt(PowerUp_Cannonballs, 0) == 0 && lanes.bulletTimerElapsed <= 0.01f)
        {
            hideCannonballs.SetActive(false);
        }

        if (PlayerPrefs.GetInt(PowerUp_Cannonballs, 0) != 0)
        {
            hideCannonballs.SetActive(true);
        }
    }

    /// <summary>
    /// Costs 5 coins: with 7 coins a purchase leaves 2 and a second does nothing; without enough
    /// coins nothing changes.
    /// </summary>
    public void BuyBeam()
    {
        if (PlayerPrefs.GetInt(sc.stringCoin, 0) >= 5)
        {
            PlayerPrefs.SetInt(PowerUp_Beam, PlayerPrefs.GetInt(PowerUp_Beam, 0) + 1);
            PlayerPrefs.SetInt(sc.stringCoin, PlayerPrefs.GetInt(sc.stringCoin, 0) - 5);
        }
    }

    public void BuyCannonballs()
    {
        if (PlayerPrefs.GetInt(sc.stringCoin, 0) >= 5)
        {
            PlayerPrefs.SetInt(PowerUp_Cannonballs, PlayerPrefs.GetInt(PowerUp_Cannonballs, 0) + 1);
            PlayerPrefs.SetInt(sc.stringCoin, PlayerPrefs.GetInt(sc.stringCoin, 0) - 5);
        }
    }

    /// <summary>
    /// Costs 10 coins under the same rule.
    /// </summary>
    public void BuyExtraLife()
    {
        if (PlayerPrefs.GetInt(sc.stringCoin, 0) >= 10)
        {
            PlayerPrefs.SetInt(PowerUp_ExtraLife, PlayerPrefs.GetInt(PowerUp_ExtraLife, 0) + 1);
            PlayerPrefs.SetInt(sc.stringCoin, PlayerPrefs.GetInt(sc.stringCoin, 0) - 10);
        }
    }
}
