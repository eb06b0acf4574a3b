/*
 * Runs the single action picked in the inspector when a UI element is interacted with. Most
 * actions forward to the matching method on the UIFunctions instance passed in by the caller. Page
 * turns go to the scene's PlanetConfigurePage and power-up buttons to the scene's Lanes, both
 * looked up once in Start. The extra-life continue only moves the UI on when the Lanes call
 * reports success.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIObject : MonoBehaviour
{
    /// <summary>
    /// Unity stores the chosen member as its integer position. Inserting or reordering members
    /// therefore changes which action existing UI objects perform, so add new members at the end.
    /// </summary>
    public enum Function
    {
        PlayMM,
        MarketMM,
        LeaveMkt,
        NextGD,
        BackGD,
        NextGC,
        StartGame,
        Pause,
        MainMenuP,
        BackGC,
        BackMkt,
        ContinueEG,
        NewColonyEG,
        Unpause,
        PlayStraightToGame,
        PlanetariumMM,
        BackPLT,
        Continue,
        Retry,
        MainMenuEGUI,
        Ready,
        PowerUpScreenPLT,
        LeavePU,
        EndGameNewGame,
        EnterConfigDifficulty,
        LeaveConfigDifficulty,
        EnterConfigPowerUps,
        LeaveConfigPowerUps,
        EnterConfigPlanets,
        LeaveConfigPlanets,
        Difficulty0,
        Difficulty1,
        Difficulty2,
        Difficulty3,
        LeftPage,
        RightPage,
        Click_Beam,
        Click_Bullets,
        ContinuePowerUp,
        TutorialMM
    }
    private UIFunctions uiFcns;
    /// <summary>
    /// If the scene has no PlanetConfigurePage, this stays null and the page-turn cases throw.
    /// </summary>
    private PlanetConfigurePage pl;
    private Lanes lanes; 
    /// <summary>
    /// Set in the inspector; decides which branch Interacted takes.
    /// </summary>
    public Function fcn;

    // Start is called before the first frame update
    void Start()
    {
        // Both lookups happen once, so objects created later are not seen. A click routed before
        // Start runs finds these fields still null.
        pl = FindObjectOfType<PlanetConfigurePage>();
        lanes = FindObjectOfType<Lanes>();
    }

    /// <summary>
    /// Every forwarding case uses this parameter, not the field of the same name.
    /// </summary>
    public void Interacted(UIFunctions uiFcns)
    {
        Debug.Log("Hello! " + Time.time);
        // Every member currently has a case; a member added without one would only write the log
        // line.
        switch (fcn)
        {
            case Function.PlayMM:
                uiFcns.PlayMM();
                break;
            case Function.PlayStraightToGame:
                uiFcns.PlayStraightToGame();
                break;
            case Function.MarketMM:
                uiFcns.MarketMM();
                break;
            case Function.LeaveMkt:
                uiFcns.LeaveMkt();
                break;
            case Function.NextGD:
                uiFcns.NextGD();
                break;
            case Function.BackGD:
                uiFcns.BackGD();
                break;
            case Function.NextGC:
                uiFcns.NextGC();
                break;
            case Function.StartGame:
                uiFcns.StartGame();
                break;
            case Function.Pause:
                uiFcns.Pause();
                break;
            case Function.MainMenuP:
                uiFcns.MainMenuP();
                break;
            case Function.BackGC:
                uiFcns.BackGC();
                break;
            case Function.BackMkt:
                uiFcns.BackMkt();
                break;
            case Function.ContinueEG:
                uiFcns.ContinueEG();
                break;
            // NewColonyEG and EndGameNewGame run the same handler, so both buttons behave alike.
            case Function.NewColonyEG:
                uiFcns.EndGameNewGame();
                break;
            case Function.Unpause:
                uiFcns.Unpause();
                break;
            case Function.PlanetariumMM:
                uiFcns.PlanetariumMM();
                break;
            case Function.BackPLT:
                uiFcns.BackPLT();
                break;
            case Function.Continue:
                uiFcns.Continue();
                break;
            case Function.Retry:
                uiFcns.Retry();
                break;
            case Function.MainMenuEGUI:
                uiFcns.MainMenuEGUI();
                break;
            case Function.Ready:
                uiFcns.Ready();
                break;
            case Function.PowerUpScreenPLT:
                uiFcns.PowerUpScreenPLT();
                break;
            case Function.LeavePU:
                uiFcns.LeavePU();
                break;
            case Function.EndGameNewGame:
                uiFcns.EndGameNewGame();
                break;
            case Function.EnterConfigDifficulty:
                uiFcns.EnterConfigDifficulty();
                break;
            case Function.LeaveConfigDifficulty:
                uiFcns.LeaveConfigDifficulty();
                break;
            case Function.EnterConfigPowerUps:
                uiFcns.EnterConfigPowerUps();
                break;
            case Function.LeaveConfigPowerUps:
                uiFcns.LeaveConfigPowerUps();
                break;
            case Function.EnterConfigPlanets:
                uiFcns.EnterConfigPlanets();
                break;
            case Function.LeaveConfigPlanets:
                uiFcns.LeaveConfigPlanets();
                break;
            case Function.Difficulty0:
                uiFcns.Difficulty0();
                break;
            case Function.Difficulty1:
                uiFcns.Difficulty1();
                break;
            case Function.Difficulty2:
                uiFcns.Difficulty2();
                break;
            case Function.Difficulty3:
                uiFcns.Difficulty3();
                break;
            // Page turns bypass UIFunctions and act on the planet configuration page directly.
            case Function.LeftPage:
                pl.ClickLeft();
                break;
            case Function.RightPage:
                pl.ClickRight();
                break;
            // Power-up buttons act on the Lanes object found in Start rather than on UIFunctions.
            case Function.Click_Beam:
                lanes.PowerUp_ClickBeam();
                break;
            case Function.Click_Bullets:
                lanes.PowerUp_ClickBullets();
                break;
            case Function.ContinuePowerUp:
                Debug.Log("hit" + Time.time);
                // The UI only moves on when PowerUp_ExtraLife returns true. On false, only the
                // first log line appears and the screen stays where it is.
                if (lanes.PowerUp_ExtraLife())
                {
                    Debug.Log("hello" + Time.time);
                    uiFcns.ContinuePowerUp();
                }
                break;
            // TutorialMM maps to LeaveTutorial, not to a method of the same name.
            case Function.TutorialMM:
                uiFcns.LeaveTutorial();
                break;
        }
    }
}
