/*
 * Acts as the game's audio manager. On Awake it publishes itself through GlobalReference.audio and
 * registers two global volume events. On Start it binds a player on the MUSIC channel and loads
 * the main theme clip into it, which PlayMainTheme and StopMainTheme then drive, so those two need
 * Start to have run first. The volume events carry a float: the music level goes to the MUSIC
 * channel alone, and the SFX level is copied to every other channel named here. The CHANNEL_
 * constants are the names passed to GetChannel, and the other constants are further name strings
 * kept in one place.
 */
using System;
using UnityEngine;

[Serializable]
public class GlobalAudio : AudioManager
{
	/// <summary>
	/// Event names registered with the event manager in Events_Set. Whatever raises them must pass
	/// a boxed float, because both handlers unbox the payload with a direct cast.
	/// </summary>
	public const string CHANGE_VOLUME_MUSIC						= "volumeMusic";
	public const string CHANGE_VOLUME_SFX						= "volumeSFX";

	/// <summary>
	/// Channel names passed to GetChannel. Event_Volume_SFX sets every one of these except MUSIC,
	/// so a channel added here also needs its own line there if it is to follow the SFX volume
	/// setting.
	/// </summary>
	public const string CHANNEL_MUSIC							= "MUSIC";
	public const string CHANNEL_AMBIENT							= "AMBIENT";
	public const string CHANNEL_SFX								= "SFX";
	public const string CHANNEL_CHARACTER						= "CHARACTER";
	public const string CHANNEL_RUN								= "RUN";
	/// <summary>
	/// Holds the same text as COIN_TAGGED further down, but the two are separate constants, so
	/// editing one string leaves the other as it is.
	/// </summary>
	public const string CHANNEL_COIN_TAGGED						= "COIN TAGGED";
	public const string CHANNEL_COIN							= "COIN";
	public const string CHANNEL_ZONE							= "ZONE";
	public const string CHANNEL_FISH							= "FISH";
	public const string CHANNEL_FISH_TAG						= "FISH TAG";
	public const string CHANNEL_MEGLAMOUTH						= "MEGLAMOUTH";
	public const string CHANNEL_BREATH_METER					= "BREATH METER";
	public const string CHANNEL_BIRD							= "BIRD";
	public const string CHANNEL_PACKAGE							= "PACKAGE";
	public const string CHANNEL_BOOSTER							= "BOOSTER";

	/// <summary>
	/// Clip name looked up with GetClip in Start; the clip it names is loaded into the player bound
	/// on the MUSIC channel.
	/// </summary>
	public const string MAIN_THEME								= "MAIN THEME";

	public const string AMBIENT_FOREST							= "AMBIENT FOREST";
	public const string AMBIENT_WINTER							= "AMBIENT WINTER";
	public const string AMBIENT_SWAMP							= "AMBIENT SWAMP";
	public const string AMBIENT_SPOOKY							= "AMBIENT SPOOKY";

	public const string GAME_THEME_ONE							= "GAME THEME ONE";
	public const string GAME_THEME_TWO							= "GAME THEME TWO";
	public const string GAME_THEME_THREE						= "GAME THEME THREE";

	public const string CHARACTER_JACK_JUMP_WATER				= "CHARACTER JACK JUMP WATER";
	public const string CHARACTER_JANE_JUMP_WATER				= "CHARACTER JANE JUMP WATER";
	public const string CHARACTER_LAND_LOG						= "CHARACTER LAND LOG";

	public const string CHARACTER_RUN_ONE						= "CHARACTER RUN ONE";
	public const string CHARACTER_RUN_TWO						= "CHARACTER RUN TWO";
	public const string CHARACTER_JUMP							= "CHARACTER JUMP";
	public const string CHARACTER_LAND							= "CHARACTER LAND";
	public const string CHARACTER_JACK_HIT						= "CHARACTER JACK HIT";
	public const string CHARACTER_JANE_HIT						= "CHARACTER JANE HIT";
	public const string CHARACTER_JACK_FALL						= "CHARACTER JACK FALL";
	public const string CHARACTER_JANE_FALL						= "CHARACTER JANE FALL";
	public const string CHARACTER_FALL_SPLASH					= "CHARACTER FALL SPLASH";

	public const string BREATH_METER_FULL_INTRO					= "BREATH METER FULL INTRO";
	public const string BREATH_METER_FULL						= "BREATH METER FULL";
	public const string BREATH_METER_TEXT_ROTATION				= "BREATH METER TEXT ROTATION";

	public const string BIRD_PACKAGE_ARRIVED					= "BIRD PACKAGE ARRIVED";
	public const string BIRD_PACKAGE_DROPPED					= "BIRD PACKAGE DROPPED";
	public const string BIRD_PACKAGE_DELIVERED					= "BIRD PACKAGE DELIVERED";
	public const string BIRD_WING_FLAP							= "BIRD WING FLAP";

	public const string UNDERWATER_AMBIENT_TRACK				= "UNDERWATER AMBIENT TRACK";
	public const string UNDERWATER_DIVE_FIVE_SECOND_WARNING		= "UNDERWATER DIVE FIVE SECOND WARNING";
	public const string UNDERWATER_FISH_TAGGED_1				= "UNDERWATER FISH TAGGED 1";
	public const string UNDERWATER_FISH_TAGGED_2				= "UNDERWATER FISH TAGGED 2";
	public const string UNDERWATER_FISH_TAGGED_3				= "UNDERWATER FISH TAGGED 3";
	public const string UNDERWATER_FISH_TAGGED_4				= "UNDERWATER FISH TAGGED 4";
	public const string UNDERWATER_FISH_TAGGED_5				= "UNDERWATER FISH TAGGED 5";
	public const string UNDERWATER_FISH_TAGGED_6				= "UNDERWATER FISH TAGGED 6";
	public const string UNDERWATER_FISH_TAGGED_7				= "UNDERWATER FISH TAGGED 7";
	public const string UNDERWATER_FISH_TAGGED_8				= "UNDERWATER FISH TAGGED 8";
	public const string UNDERWATER_FISH_COLLECTED				= "UNDERWATER FISH COLLECTED";

	public const string SHIELD_ACTIVATE							= "SHIELD ACTIVATE";
	public const string SHIELD_ACTIVE							= "SHIELD ACTIVE";
	public const string SHIELD_IMPACT							= "SHIELD IMPACT";
	public const string SHIELD_DEACTIVATE						= "SHIELD DEACTIVATE";

	public const string COIN_TAGGED								= "COIN TAGGED";
	public const string COIN_COLLECT							= "COIN COLLECT";
	public const string COIN_VALUE_COLLECT						= "COIN VALUE COLLECT";
	public const string COIN_TOTAL_COUNTER						= "COIN TOTAL COUNTER";

	public const string ZONE_APPEAR								= "ZONE APPEAR";
	public const string ZONE_FILL								= "ZONE FILL";
	public const string ZONE_INCOMPLETE							= "ZONE INCOMPLETE";
	public const string ZONE_COMPLETE							= "ZONE COMPLETE";
	public const string ZONE_PARTICLE							= "ZONE PARTICLE";

	public const string FISH_JUMP								= "FISH JUMP";
	public const string FISH_LAND								= "FISH LAND";
	public const string FISH_JUMP_WARNING						= "FISH JUMP WARNING";

	public const string FISH_ELECTRA_CHARGE						= "FISH ELECTRA CHARGE";
	public const string FISH_ELECTRA_STUN						= "FISH ELECTRA STUN";

	public const string FISH_SNAPPER_ATTACH						= "FISH SNAPPER ATTACH";
	public const string FISH_SNAPPER_DETACH						= "FISH SNAPPER DETACH";
	public const string FISH_SNAPPER_SLURP						= "FISH SNAPPER SLURP";

	public const string FISH_ANGLER_SPLASH_IN					= "FISH ANGLER SPLASH IN";
	public const string FISH_ANGLER_SPLASH_OUT					= "FISH ANGLER SPLASH OUT";
	public const string FISH_ANGLER_WHIP_IN						= "FISH ANGLER WHIP IN";
	public const string FISH_ANGLER_WHIP_OUT					= "FISH ANGLER WHIP OUT";

	public const string FISH_BOMBER_WIND_UP						= "FISH BOMBER WIND UP";
	public const string FISH_BOMBER_JUMP						= "FISH BOMBER JUMP";
	public const string FISH_BOMBER_FALL						= "FISH BOMBER FALL";
	public const string FISH_BOMBER_BOMB_ALERT					= "FISH BOMBER BOMB ALERT";
	public const string FISH_BOMBER_MINION_OPEN					= "FISH BOMBER MINION OPEN";
	public const string FISH_BOMBER_MINION_CLOSE				= "FISH BOMBER MINION CLOSE";

	public const string FISH_SLIMER_SLIME_APPEAR				= "FISH SLIMER SLIME APPEAR";
	public const string FISH_SLIMER_SLIME_SLIMED				= "FISH SLIMER SLIME SLIMED";
	public const string FISH_SLIMER_LEAVE_LOG					= "FISH SLIMER LEAVE LOG";

	public const string FISH_DRILLER_DRILL_DEPLOY				= "FISH DRILLER DRILL DEPLOY";
	public const string FISH_DRILLER_DRILL_START				= "FISH DRILLER DRILL START";
	public const string FISH_DRILLER_DRILL_ACTIVE_LOOP			= "FISH DRILLER DRILL ACTIVE LOOP";
	public const string FISH_DRILLER_DRILL_STOP					= "FISH DRILLER DRILL STOP";
	public const string FISH_DRILLER_DRILL_RETRACT				= "FISH DRILLER DRILL RETRACT";
	public const string FISH_DRILLER_DRILL_MOVING_LOOP			= "FISH DRILLER DRILL MOVING LOOP";
	public const string FISH_DRILLER_DRILL_IMPACT				= "FISH DRILLER DRILL IMPACT";

	public const string FISH_MINNOW_IMPACT						= "FISH MINNOW IMPACT";

	public const string FISH_MEGLAMOUTH_ABOVE_WATER				= "FISH MEGLAMOUTH ABOVE WATER";
	public const string FISH_MEGLAMOUTH_MOUTH_OPEN				= "FISH MEGLAMOUTH MOUTH OPEN";
	public const string FISH_MEGLAMOUTH_ROAR					= "FISH MEGLAMOUTH ROAR";
	public const string FISH_MEGLAMOUTH_CHOMP					= "FISH MEGLAMOUTH CHOMP";
	public const string FISH_MEGLAMOUTH_HIT						= "FISH MEGLAMOUTH HIT";
	public const string FISH_MEGLAMOUTH_HIT_2					= "FISH MEGLAMOUTH HIT 2";
	public const string FISH_MEGLAMOUTH_HIT_3					= "FISH MEGLAMOUTH HIT 3";
	public const string FISH_MEGLAMOUTH_HIT_4					= "FISH MEGLAMOUTH HIT 4";
	public const string FISH_MEGLAMOUTH_HIT_5					= "FISH MEGLAMOUTH HIT 5";

	public const string UI_BUTTON_PRESS							= "UI BUTTON PRESS";
	public const string UI_BUTTON_PLAY							= "UI BUTTON PLAY";
	public const string UNDERWATER_TRANSITION_IN				= "UNDERWATER TRANSITION IN";
	public const string UNDERWATER_TRANSITION_OUT				= "UNDERWATER TRANSITION OUT";

	public const string OBJECTIVES_SHAKE						= "OBJECTIVES SHAKE";
	public const string OBJECTIVES_APPEAR						= "OBJECTIVES APPEAR";
	public const string OBJECTIVES_DISAPPEAR					= "OBJECTIVES DISAPPEAR";
	public const string OBJECTIVES_PARTICLE						= "OBJECTIVES PARTICLE";

	public const string BANNER_SHOWN							= "BANNER SHOWN";

	public const string DIALOG_GENERIC_IN						= "DIALOG GENERIC IN";
	public const string DIALOG_GENERIC_OUT						= "DIALOG GENERIC OUT";

	/// <summary>
	/// Unlike DIALOG_GENERIC_IN and DIALOG_GENERIC_OUT, these and the other DIALOG_ constants below
	/// hold strings without the DIALOG prefix, so the string value differs from the constant's
	/// name.
	/// </summary>
	public const string DIALOG_STORE_PANEL_SLIDE_IN				= "STORE PANEL SLIDE IN";
	public const string DIALOG_STORE_PANEL_SLIDE_OUT			= "STORE PANEL SLIDE OUT";
	public const string DIALOG_STORE_BUTTON_SELECT				= "STORE BUTTON SELECT";
	public const string DIALOG_STORE_BUTTON_BUY					= "STORE BUTTON BUY";
	public const string DIALOG_STORE_BUTTON_OWNED_SELECT		= "STORE BUTTON OWNED SELECT";
	public const string DIALOG_STORE_ITEMS_APPEAR				= "STORE ITEMS APPEAR";

	public const string DIALOG_OBJECTIVES_IN					= "OBJECTIVES IN";
	public const string DIALOG_OBJECTIVES_OUT					= "OBJECTIVES OUT";

	public const string DIALOG_MAIN_MENU_BANNER_APPEAR			= "MAIN MENU BANNER APPEAR";

	public const string DIALOG_GLOBAL_TRANSITION_IN				= "GLOBAL TRANSITION IN";

	public const string DIALOG_TUTORIAL_CONTROLS_IN				= "TUTORIAL CONTROLS IN";
	public const string DIALOG_TUTORIAL_DIVE_IN					= "TUTORIAL DIVE IN";

	public const string DIALOG_MAIN_MENU_IN						= "MAIN MENU IN";

	public const string DIALOG_WELCOME_PAGE_SHOWN				= "WELCOME PAGE SHOWN";

	public const string DIALOG_MAP_PLAYER_MOVING				= "MAP PLAYER MOVING";
	public const string DIALOG_MAP_WATER_LOOP					= "MAP WATER LOOP";

	public const string GAME_OVER_IN							= "GAME OVER IN";
	public const string GAME_OVER_OUT							= "GAME OVER OUT";
	public const string GAME_OVER_DOUBLE_APPEAR					= "GAME OVER DOUBLE APPEAR";
	public const string GAME_OVER_DISTANCE_SUCCESS				= "GAME OVER DISTANCE SUCCESS";
	public const string GAME_OVER_CURRENCY_SUCCESS				= "GAME OVER CURRENCY SUCCESS";

	public const string UNLOCK_LEVEL							= "UNLOCK LEVEL";


	/// <summary>
	/// Player bound to the MUSIC channel in Start. It is null before then and again after
	/// OnDestroy, and PlayMainTheme and StopMainTheme use it without a null check, so they must not
	/// be called before Start.
	/// </summary>
	private AudioPlayer mainThemeMusic;
	
	/// <summary>
	/// MUSIC channel cached from GetChannel in Start; Event_Volume_Music looks the channel up again
	/// rather than reading this field.
	/// </summary>
	private AudioChannel mainChannel;

	/// <summary>
	/// Handles returned by RegisterEvent, kept so that their scope can be set to Global straight
	/// after registration.
	/// </summary>
	private EventObject changeVolumeMusic;
	private EventObject changeVolumeSFX;

	/// <summary>
	/// base.Awake runs first. This instance is then published through GlobalReference.audio before
	/// events are registered, so the lookup in this class's own Start, and other components' Start
	/// methods, find it already set.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		GlobalReference.audio = this;

		Events_Set();
	}
	
	/// <summary>
	/// Binds a player to this GameObject on the MUSIC channel and loads the MAIN_THEME clip into it
	/// without starting playback; PlayMainTheme starts it later. GetClip is reached through
	/// GlobalReference.audio, which Awake set to this same instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		mainChannel = GetChannel(CHANNEL_MUSIC);
		mainThemeMusic = mainChannel.Bind(gameObject);

		AudioPlayerClip audioClip = GlobalReference.audio.GetClip(MAIN_THEME);
		mainThemeMusic.Load(audioClip.clip, true, 1.0f, 1.0f);
	}

	/// <summary>
	/// Unbinds the music player and clears the field. The null check covers an object that is
	/// destroyed before Start has bound a player.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(mainThemeMusic != null)
		{
			mainThemeMusic.Unbind();
			mainThemeMusic = null;
		}
	}

	/// <summary>
	/// Unity calls this with pPaused false when the application resumes, and only that case
	/// rebuilds the audio listener.
	/// </summary>
	protected virtual void OnApplicationPause(bool pPaused)
	{
		if(!pPaused)
		{
			// A new AudioListener is added on a fresh child object named "Audio Listener" before
			// any existing listener is destroyed.
			GameObject listenerObject = new GameObject("Audio Listener");
			listenerObject.transform.parent = transform;

			AudioListener addition = listenerObject.AddComponent<AudioListener>();

			// If this object carries a listener itself, only that component is destroyed.
			// Otherwise the listener that GetComponentInChildren returns is removed together with
			// its whole GameObject. DestroyImmediate does the removal at once rather than at the
			// end of the frame.
			AudioListener refresh = GetComponent<AudioListener>();
			if(refresh == null)
			{
				refresh = GetComponentInChildren<AudioListener>();

				DestroyImmediate(refresh.gameObject);
			}
			else
			{
				DestroyImmediate(refresh);
			}
			
			ResetRefresh();
		}
	}

	/// <summary>
	/// Calls Play only when the player is not already playing, so a call made while the theme plays
	/// does nothing.
	/// </summary>
	public void PlayMainTheme()
	{
		if(!mainThemeMusic.playing)
		{
			mainThemeMusic.Play();
		}
	}

	/// <summary>
	/// Stops without checking the playing state; like PlayMainTheme, it needs the player bound in
	/// Start.
	/// </summary>
	public void StopMainTheme()
	{
		mainThemeMusic.Stop();
	}

	/// <summary>
	/// base.Events_Set runs first, so the base class's own registrations come before these. Both
	/// volume events, and the inherited event named by eventNamePlayClip, get Global scope, and
	/// then the two handlers are attached.
	/// </summary>
	protected override void Events_Set()
	{
		base.Events_Set();

		changeVolumeMusic = EventManager.RegisterEvent(CHANGE_VOLUME_MUSIC);
		changeVolumeSFX = EventManager.RegisterEvent(CHANGE_VOLUME_SFX);

		changeVolumeMusic.scope = EventManager.EventScope.Global;
		changeVolumeSFX.scope = EventManager.EventScope.Global;
		EventManager.RegisterEvent(eventNamePlayClip).scope = EventManager.EventScope.Global;

		EventManager.AddListener(CHANGE_VOLUME_MUSIC, Event_Volume_Music);
		EventManager.AddListener(CHANGE_VOLUME_SFX, Event_Volume_SFX);
	}

	/// <summary>
	/// Removes only the two volume listeners added in Events_Set; the registrations and scope
	/// changes made there stay in place.
	/// </summary>
	protected override void Events_Clear()
	{
		base.Events_Clear();

		EventManager.RemoveListener(CHANGE_VOLUME_MUSIC, Event_Volume_Music);
		EventManager.RemoveListener(CHANGE_VOLUME_SFX, Event_Volume_SFX);
	}

	/// <summary>
	/// Unboxes the payload as a float; a boxed int or double throws InvalidCastException. Example:
	/// raising volumeMusic with 0.5f sets the MUSIC channel volume to 0.5.
	/// </summary>
	public void Event_Volume_Music(object pParam)
	{
		float volume = (float)pParam;
		GetChannel(CHANNEL_MUSIC).volume = volume;
	}

	/// <summary>
	/// Copies one level to all fourteen non-music channels, AMBIENT and CHARACTER included. For
	/// example, 0f silences every channel except MUSIC.
	/// </summary>
	public void Event_Volume_SFX(object pParam)
	{
	    float volume = (float)pParam;
		GetChannel(CHANNEL_SFX).volume = volume;
		GetChannel(CHANNEL_RUN).volume = volume;
		GetChannel(CHANNEL_COIN).volume = volume;
		GetChannel(CHANNEL_COIN_TAGGED).volume = volume;
		GetChannel(CHANNEL_ZONE).volume = volume;
		GetChannel(CHANNEL_FISH).volume = volume;
		GetChannel(CHANNEL_FISH_TAG).volume = volume;
		GetChannel(CHANNEL_BREATH_METER).volume = volume;
		GetChannel(CHANNEL_BIRD).volume = volume;
		GetChannel(CHANNEL_PACKAGE).volume = volume;
		GetChannel(CHANNEL_AMBIENT).volume = volume;
		GetChannel(CHANNEL_BOOSTER).volume = volume;
		GetChannel(CHANNEL_CHARACTER).volume = volume;
		GetChannel(CHANNEL_MEGLAMOUTH).volume = volume;
	}
}
