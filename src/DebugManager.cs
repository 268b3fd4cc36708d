/*
 * Debug tools exposed as public methods and inspector flags. On Start it registers itself as
 * PlayGlobal.debugManager. Its methods add 5000 coins or premium currency, force a starting
 * distance, or move saved progress to a chosen level. Each currency change is saved and followed
 * by a UI currency refresh.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using TMPro;

public class DebugManager : MonoBehaviour
{
    private TextMeshPro softCurrencyTextLabel;
    private TextMeshPro premiumCurrencyTextLabel;
    private PlayDialogs_MainMenu mainMenuDialog;

    public bool debugIsOn;

    public float debugRunMultiplier = 1.0f;

    public bool playerIsInvincible = false;
    public bool unlockAllCoinRuns;

    public bool forceDebugLevel;
    public int forcedLevel = 1;

    public bool forcedDebugStartingDistance;
    public float forcedStartingDistance;

    public bool debugUnlockAllStore;


    // Use this for initialization
    void Start ()
    {
		PlayGlobal.debugManager = this;
	}

	// Update is called once per frame
	void Update ()
	{
       

    }

    public void SetDebugSettings()
    {
        // Only the starting distance is applied here. The other flags are plain fields for other
        // code to read.
        PlayGlobal.level.distance = forcedStartingDistance;
    }

    public void GetCoins()
    {
        GlobalReference.data.player.coins += 5000;
        GlobalReference.data.Save();
        EventManager.Get("UI UPDATE CURRENCY").Call(false);

    }

    public void GetPremiumCurrency()
    {
        GlobalReference.data.player.premiumCurrency += 5000;
        GlobalReference.data.Save();
        EventManager.Get("UI UPDATE CURRENCY").Call(false);
    }

    public void SetForcedLevel()
    {

        // forcedLevel must be a valid index into dataLevels. A smaller total is raised to the
        // level's start plus 5, and the level manager is refreshed. The first character's stored
        // distance is always set to the rounded start. For example, a start of 500 and a total of
        // 200 give a total of 505 and an entry of 500.
        if (GlobalReference.data.player.totalDistanceRun < GlobalReference.data.levels.dataLevels[forcedLevel].runDistanceRange.from)
        {
            GlobalReference.data.player.totalDistanceRun = GlobalReference.data.levels.dataLevels[forcedLevel].runDistanceRange.from + 5;
            GlobalReference.levelManager.UpdateLevelManager();
        }
        GlobalReference.data.runDistances.runDistance[0].distanceRun = Mathf.RoundToInt(GlobalReference.data.levels.dataLevels[forcedLevel].runDistanceRange.from);
        GlobalReference.data.Save();
        
    }
    
    public void SetMainMenuDialog(PlayDialogs_MainMenu mainMenuInstance)
    {
        mainMenuDialog = mainMenuInstance;

        if (mainMenuDialog != null)
        {
        }
        else
        {
            Debug.LogWarning("MAin Menu Dialog == null");
        }
        
    }
}
