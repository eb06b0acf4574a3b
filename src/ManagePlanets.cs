/*
 * Loads which planets are unlocked from PlayerPrefs into GeneratePlanet.available, showing a buy
 * button or an enable toggle for each. Unlock spends 100 coins to unlock the planet named by the
 * selected UI object. Toggle turns a planet on or off for selection but never leaves all of them
 * off. GeneratePlanet reads available whenever it builds its list of eligible planets.
 * activateButtons and activateToggles must be parallel to pl.planets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ManagePlanets : MonoBehaviour
{
    string Default = "Grassland";
    public bool[] planetAvailable;

    GeneratePlanet pl;
    ScoreTracker sc;

    public GameObject[] activateButtons;
    public GameObject[] activateToggles;
    // Start is called before the first frame update
    void Start()
    {
        sc = FindObjectOfType<ScoreTracker>();
        pl = FindObjectOfType<GeneratePlanet>();

        for (int a = 0; a < pl.planets.Length; a++)
        {
            // Unlock state is stored under each planet asset's name. Any nonzero value, or a
            // missing key, decides between locked and unlocked this way: missing or zero means
            // locked.
            bool avail = PlayerPrefs.GetInt(pl.planets[a].name, 0) != 0;
            pl.available[a] = avail;

            if(avail == true)
            {
                activateButtons[a].SetActive(false);
                activateToggles[a].SetActive(true);
            }
            if (avail == false)
            {
                activateButtons[a].SetActive(true);
                activateToggles[a].SetActive(false);
            }

            // The planet named by Default is always unlocked, and that state is saved, whatever
            // was stored before.
            if (pl.planets[a].name == Default)
            {
                pl.available[a] = true;
                activateButtons[a].SetActive(false);
                activateToggles[a].SetActive(true);
                PlayerPrefs.SetInt(pl.planets[a].name, 1);
            }
        }
    }

    public void Unlock()
    {
        // The coin total lives in PlayerPrefs under sc.stringCoin. Below 100, nothing happens.
        if (PlayerPrefs.GetInt(sc.stringCoin) >= 100)
        {
            PlayerPrefs.SetInt(sc.stringCoin, PlayerPrefs.GetInt(sc.stringCoin) - 100);
            int index = 0;
            for (int a = 0; a < pl.planets.Length; a++)
            {
                if(pl.planets[a].name == EventSystem.current.currentSelectedGameObject.name)
                {
                    // With no name match index stays 0 and the first planet is unlocked instead.
                    index = a;
                    break;
                }
            }
            pl.available[index] = true;
            PlayerPrefs.SetInt(pl.planets[index].name, 1);
            activateButtons[index].SetActive(false);
            activateToggles[index].SetActive(true);
        }
    }

    public void Toggle()
    {
        bool on = EventSystem.current.currentSelectedGameObject.GetComponent<Toggle>().isOn;
        int index = 0;

        for (int a = 0; a < pl.planets.Length; a++)
        {
            // The planet name is taken from the second child of the toggle's parent, not from the
            // toggle itself.
            if (pl.planets[a].name == EventSystem.current.currentSelectedGameObject.transform.parent.GetChild(1).name)
            {
                index = a;
                break;
            }
        }

        if(on)
        {
            pl.available[index] = true;
        }
        if(!on)
        {
            pl.available[index] = false;
            // If turning this planet off would leave none available, the toggle is forced back on
            // and the planet stays available. This keeps GeneratePlanet's random pick from having
            // an empty list.
            if(!pl.available.Contains(true))
            {
                EventSystem.current.currentSelectedGameObject.GetComponent<Toggle>().isOn = true;
                pl.available[index] = true;
            }
        }
    }

}
