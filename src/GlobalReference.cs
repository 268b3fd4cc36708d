/*
 * Static registry through which managers reach each other. Managers assign themselves to these
 * fields (GlobalAudio, LevelManager and MultiplierManager do so in Awake), and other code reads
 * the fields directly. The class also holds shared string keys for dialogs, PlayerPrefs and a
 * currency event. Init applies frame-rate settings and stores the Game.
 */
using UnityEngine;

public class GlobalReference
{
	public const string DIALOGS_LOADING									= "LOADING";
	public const string DIALOGS_SETTINGS								= "SETTINGS";
	public const string DIALOGS_CREDITS									= "CREDITS";
	public const string DIALOGS_FADE									= "FADE";
	public const string DIALOGS_STORE									= "STORE";
	public const string DIALOGS_WELCOME									= "WELCOME";
	public const string DIALOGS_TRANSITION								= "GLOBAL TRANSITION";
	public const string DIALOGS_UNDERWATER_TUTORIAL						= "UNDERWATER_TUTORIAL";
	public const string DIALOGS_CURRENCY_STORE							= "CURRENCY STORE";
	public const string DIALOGS_MESSAGE									= "MESSAGE";
	public const string DIALOGS_PROCESSING								= "PROCESSING";
	public const string DIALOGS_RATE									= "RATE";
	public const string DIALOGS_VIDEO_PENDING							= "VIDEO PENDING";
	public const string DIALOGS_WATCH_REWARD							= "REWARD WATCH";
	public const string DIALOGS_NO_INTERNET_CONNECTION					= "NO_INTERNET";
	public const string DIALOGS_REWARD_VIDEO_INCENTIVE					= "REWARD VIDEO INCENTIVE";
	public const string DIALOGS_REWARD_STORE_BIRD						= "REWARD BIRD";

	
	public const string PLAYERPREFS_TOS									= "TOS";
	public const string PLAYERPREFS_CHARACTERSELECT						= "CHARACTER SELECT";
	
	public const string GOOGLE_PLAY_KEY									= "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public const string EVENT_UPDATE_CURRENCY							= "UI UPDATE CURRENCY";

	public static DataManager data;
	public static Game game								= null;
	public static GlobalDialogs dialogs;
	public static GlobalAudio audio;
	public static PurchaseManager purchases;
	public static VideoAdManager videoAds;
	public static GameServicesManager gameServices;
	public static StoreManager storeManager;
	public static BoosterManager boosterManager;
	public static AbilitiesManager abilitiesManager;
	public static MultiplierManager multiplierManager;
	public static LevelManager levelManager;
	public static ObjectivesManager objectivesManager;
	public static WatchKitUnityManager watchKitManager;
	public static OnlinePresenceManager onlinePresence;

	/// <summary>
	/// _internetAvailable is public and is set from outside. The property copies that value first
	/// and only then asks onlinePresence, when it is set, to check access again, so each read
	/// returns the result of the previous check.
	/// </summary>
	public static bool _internetAvailable;
	public static bool internetAvailable
	{
		get
		{
			bool retVal = _internetAvailable;
			
			if(onlinePresence != null)
			{
				onlinePresence.CheckInternetAccess();
			}
			
			return retVal;
		}
	}

	/// <summary>
	/// Requests 60 frames per second and vSyncCount 1, which syncs on every vertical blank. On
	/// platforms that honour vSync, the display refresh rate takes precedence over targetFrameRate.
	/// </summary>
	public static void Init(Game pGame)
	{
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 1;
		game = pGame;
	}

	public static void Dispose()
	{
	}
}
