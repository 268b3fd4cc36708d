/*
 * Holds static state for the play scene. Its string constants name events, character animations
 * and dialogs, and its static fields hold one reference for each scene component. Components
 * assign their own field on awake: in these files PaningBgManager, PlayDialogs and PlayGame do so,
 * and Play calls Init. When Play is destroyed, Dispose sets every one of these fields to null, so
 * no reference outlives the scene's objects.
 */
using UnityEngine;
public class PlayGlobal
{
    #region Constants
    /// <summary>
    /// Event names; anything that compares them uses the string values, so changing a value changes
    /// what it matches.
    /// </summary>
    public const string JUMPINTROFINISHED = "Jump_Intro_Finished";
    public const string CHANGINGCHARACTERS = "Changing_Characters";

    public const string UPDATEUI = "UPDATE UI";
    public const string FB_FRIENDS_LIST_POPULATED = "FB_FriendsList_Complete";

    /// <summary>
    /// The character animation values differ from the constant names (IDLE is "WAIT00"), so code
    /// must pass the constants rather than retype the names.
    /// </summary>
    public const string CHARACTER_ANIMATION_IDLE = "WAIT00";
    public const string CHARACTER_ANIMATION_START = "Lumberjack_jumpIntro";
    public const string CHARACTER_ANIMATION_RUN = "Run";
    public const string CHARACTER_ANIMATION_JUMP = "Jumping";
    public const string CHARACTER_ANIMATION_FALL_RIGHT = "IsFallingBack";
    public const string CHARACTER_ANIMATION_FALL_LEFT = "IsFallingForward";
	public const string CHARACTER_ANIMATION_WIND_LEFT = "WindBackward";
	public const string CHARACTER_ANIMATION_WIND_RIGHT = "WindForward";


    /// <summary>
    /// Dialog identifiers; some values differ from their names, for example DIALOGS_TOS is "LEGAL".
    /// </summary>
    public const string DIALOGS_MAINMENU = "MAIN MENU";
    public const string DIALOGS_PRIVACYPOLICY = "PRIVACY POLICY";
    public const string DIALOGS_SETTINGS = "SETTINGS";
    public const string DIALOGS_CREDITS = "CREDITS";
    public const string DIALOGS_TAPTOSTART = "TAP TO START";
    public const string DIALOGS_TOS = "LEGAL";
    public const string DIALOGS_SAVEME = "SAVE ME";
    public const string DIALOGS_REMOVEADS = "REMOVE ADS";
    public const string DIALOGS_WARNING = "OBSTACLE WARNING";
    public const string DIALOGS_CHARACTERSELECT = "CHARACTER SELECT";
    public const string DIALOGS_BOOSTERS = "BOOSTERS";
    public const string DIALOGS_VIDEOUNAVAILABLE = "VIDEO UNAVAILABLE";
    public const string DIALOGS_MAP = "MAP";
    public const string DIALOGS_TUTORIALGAMEOVER = "TUTORIAL GAME OVER";
    public const string DIALOGS_PAUSEMENU = "PAUSE MENU";
    public const string DIALOGS_DYNAMICOBJECTIVES = "DYNAMIC OBJECTIVES";
    public const string DIALOGS_DIVE_PROMPTS = "DIVE PROMPT";
    public const string DIALOGS_DEBUG_MENU = "DEBUG_MENU";
    public const string DIALOGS_TUTORIAL_RESET_PROMPT = "TUTORIAL RESET";
    public const string DIALOGS_REPLAY_BONUS_RUN = "REPLAY BONUS RUN";
    public const string DIALOGS_REWARD_EARNED = "REWARD EARNED";
    #endregion

    #region Static Variables

    /// <summary>
    /// Set by Init when Play wakes, before the base scene setup runs.
    /// </summary>
    public static Play play;
    /// <summary>
    /// Assigned by PlayDialogs.Awake after its base initialization.
    /// </summary>
    public static PlayDialogs dialogs;
    /// <summary>
    /// Assigned by PlayGame.Awake only when it is not loading as part of a parent scene.
    /// </summary>
    public static PlayGame game;
    public static PlayLevel level;
    public static PlayUI ui;
    public static LogManager logMananger;
    public static CharacterManager characterManager;
    public static ObstacleManager obstacleManager;
    public static CollectiblesManager collectiblesManager;
    public static MessageManager messageManager;
    public static GameCamera gameCamera;
    public static CharacterAnimationHelper characterAnimHelper;
    public static UnderwaterGameManager underwaterGameManager;
    public static OnRampTutorialManager tutorialManager;
    public static RewardsDeliveries rewardsDeliveriesManager;
    /// <summary>
    /// Assigned by PaningBgManager.Awake; the obstacle check and pause handling in that class read
    /// other fields here.
    /// </summary>
    public static PaningBgManager backgroundManager;
    public static MapPlayerSimple mapPlayer;
    public static BonusLevelManager bonusLevelManager;
    public static WaterImpulseManager waterManager;
    public static TutorialOverlayManager overlayManager;
    public static PreviousCurrenciesAndDistances currencyAndDistances;
    public static DebugManager debugManager;
    public static EventsNotificationManager GameNotificationManager;
    public static MeglamouthManager meglamouthManager;

    public static PlayDialogs_MainMenu mainMenu;
    public static PlayDialogs_CharacterSelect characterSelect;
    public static GameRewardsManager rewardsManager;

    #endregion

    #region Init()
    /// <summary>
    /// Sets only the scene reference; every other field is filled by the component it names.
    /// </summary>
    public static void Init(Play pScene)
    {
        play = pScene;
    }
    #endregion

    #region Dispose()
	/// <summary>
	/// Called from Play.OnDestroy after the base teardown. It nulls the scene and each component
	/// reference, so a stale object is not reached after the scene is gone.
	/// </summary>
	public static void Dispose () {
		play = null;
        dialogs = null;
        game = null;
        level = null;
        ui = null;
        logMananger = null;
        characterManager = null;
        obstacleManager = null;
        collectiblesManager = null;
        messageManager = null;
        gameCamera = null;
        characterAnimHelper = null;
        underwaterGameManager = null;
        tutorialManager = null;
        rewardsDeliveriesManager = null;
        backgroundManager = null;
        mapPlayer = null;
        bonusLevelManager = null;
        waterManager = null;
        overlayManager = null;
        currencyAndDistances = null;
        debugManager = null;
        GameNotificationManager = null;
        meglamouthManager = null;
        mainMenu = null;
        characterSelect = null;
        rewardsManager = null;
	}
    #endregion
}
