/*
 * Settings dialog. On open, the sliders are set to the saved music and effects volumes and an
 * opening sound plays. Dragging a slider updates its percent label, the player's volume and a
 * named volume event. The buttons open other dialogs or close this one. While the events are set,
 * releasing Escape also closes it.
 */
using UnityEngine;

public class PlayDialogs_Settings : Dialog
{
	/// <summary>
	/// Fetched in Events_Set; the slider handlers use them, so those handlers rely on Events_Set
	/// having run.
	/// </summary>
	private EventObject changeVolumeMusic;
	private EventObject changeVolumeSFX;

	/* BUTTON */

	public GameUIButtonScaleDown buttonClose;
	public GameUIButtonScaleDown buttonCredits;
	public GameUIButtonScaleDown buttonPrivacyPolicy;
	public GameUIButtonScaleDown buttonTerms;

	/* SLIDER */

	public InputColliderTouchSlider sliderMusic;
	public InputColliderTouchSlider sliderSFX;
	public TMPro.TextMeshPro sliderMusicAmount;
	public TMPro.TextMeshPro sliderSFXAmount;

	[HideInInspector]public PlayDialogs_MainMenu mainMenuDialog;

	/* DIALOG */

	public override void Open()
	{
		base.Open();

		sliderSFX.Set(GlobalReference.data.player.volumeFX, false);
		sliderMusic.Set(GlobalReference.data.player.volumeMusic, false);

		GlobalReference.audio.PlayClip("DIALOG GENERIC IN", "SFX");
	}

	public override void Close()
	{
		base.Close();

		GlobalReference.audio.PlayClip("DIALOG GENERIC OUT", "SFX");
	}

	/* EVENT */

	protected override void Events_Set()
	{
		base.Events_Set();

		changeVolumeMusic = EventManager.Get("volumeMusic");
		changeVolumeSFX = EventManager.Get("volumeSFX");

		buttonClose.__released += Event_Button_Close;
		buttonCredits.__released += Event_Button_Credits;
		buttonPrivacyPolicy.__released += Event_Button_PrivacyPolicy;
		buttonTerms.__released += Event_Button_Terms;

		sliderMusic.__dragging += Event_Slider_Music;
		sliderSFX.__dragging += Event_Slider_SFX;

		// Only a release handler is given, so the dialog closes when Escape is let go. The same
		// pair is removed in Events_Clear so the key stops closing it.
		InputManager.Keys_Add(KeyCode.Escape, null, CloseDialog);
	}

	protected override void Events_Clear()
	{
		base.Events_Clear();

		buttonClose.__released -= Event_Button_Close;
		buttonCredits.__released -= Event_Button_Credits;
		buttonPrivacyPolicy.__released -= Event_Button_PrivacyPolicy;
		buttonTerms.__released -= Event_Button_Terms;

		sliderMusic.__dragging -= Event_Slider_Music;
		sliderSFX.__dragging -= Event_Slider_SFX;

		InputManager.Keys_Remove(KeyCode.Escape, null, CloseDialog);
	}

	private void CloseDialog()
	{
		Close();
	}

	private void Event_Button_Close(GameObject pCaller)
	{
		Close();
	}

	private void Event_Button_Credits(GameObject pCaller)
	{
		PlayGlobal.dialogs.Open("CREDITS");
	}

	private void Event_Button_PrivacyPolicy(GameObject pCaller)
	{
		PlayGlobal.dialogs.Open("PRIVACY POLICY");
	}

	private void Event_Button_Terms(GameObject pCaller)
	{
		PlayGlobal.dialogs.Open("LEGAL");
	}

	private void Event_Slider_Music(float pAmount)
	{
		// The slider value is shown as a percentage of 1; for example, 0.456 becomes 46%.
		sliderMusicAmount.text = Mathf.Round(pAmount * 100).ToString("0") + "%";

		// The new volume goes into the player data in memory only; this handler doesn't save it.
		GlobalReference.data.player.volumeMusic = pAmount;
		// The named event carries the new volume right away, while dragging, rather than when the
		// dialog closes.
		changeVolumeMusic.Call(pAmount);
	}

	private void Event_Slider_SFX(float pAmount)
	{
		sliderSFXAmount.text = Mathf.Round(pAmount * 100).ToString("0") + "%";

		GlobalReference.data.player.volumeFX = pAmount;
		changeVolumeSFX.Call(pAmount);
	}
}
