/*
 * Settings dialog that binds two sliders to music and effects volume, with buttons for credits,
 * two external pages and close. Open places the sliders at the saved player volumes. Each drag
 * writes the new value to player data, updates its percent label and broadcasts the value through
 * an event fetched in Events_Set, so Events_Set must run before any drag.
 */
using UnityEngine;
using System;

[Serializable]
public class GlobalDialogs_Settings : Dialog
{
	EventObject changeVolumeMusic;
	EventObject changeVolumeSFX;

	public GameUIButtonScale buttonClose;

	public GameUIButtonScale credits;
	public GameUIButtonScale termsAndConditions;
	public GameUIButtonScale privacyPolicy;

	public InputColliderTouchSlider sliderMusic;
	public InputColliderTouchSlider sliderSFX;
	public tk2dTextMesh sliderMusicAmount;
	public tk2dTextMesh sliderSFXAmount;
	float musicRatio;
	float sfxRatio;
	float zero;

	#region functions
	
	public override void Open()
	{
		base.Open();

		sliderSFX.Set( GlobalReference.data.player.volumeFX, false );
		sliderMusic.Set( GlobalReference.data.player.volumeMusic, false );

		GlobalReference.audio.PlayClip("DIALOG GENERIC IN", "SFX");
	}
	
	public override void Close()
	{
		base.Close();

		GlobalReference.audio.PlayClip("DIALOG GENERIC OUT", "SFX");
	}

	#endregion


	#region events

	protected override void Events_Set()
	{
		base.Events_Set();

		changeVolumeMusic = EventManager.Get("volumeMusic");
		changeVolumeSFX = EventManager.Get("volumeSFX");

		buttonClose.__released += Event_Button_Close;
		sliderMusic.__dragging += Event_Slider_Music;

		credits.__released += Event_Button_Credits;
		privacyPolicy.__released += Event_Button_PrivacyPolicy;
		termsAndConditions.__released += Event_Button_TermsAndConditions;
		sliderSFX.__dragging += Event_Slider_SFX;
	}


	protected override void Events_Clear()
	{
		base.Events_Clear();

		buttonClose.__released -= Event_Button_Close;
		sliderMusic.__dragging -= Event_Slider_Music;

		credits.__released -= Event_Button_Credits;
		privacyPolicy.__released -= Event_Button_PrivacyPolicy;
		termsAndConditions.__released -= Event_Button_TermsAndConditions;
		sliderSFX.__dragging -= Event_Slider_SFX;
	}


	void Event_Button_Close( GameObject pCaller )
	{
		Close();
	}


	void Event_Button_Credits( GameObject pCaller )
	{
		GlobalReference.dialogs.Open("CREDITS");
	}


	void Event_Button_PrivacyPolicy( GameObject pCaller )
	{
		Application.OpenURL("http://www.google.com");
	}


	void Event_Button_TermsAndConditions( GameObject pCaller )
	{
		Application.OpenURL("http://www.google.com");
	}


	void Event_Slider_SFX( float pAmount )
	{
		// Scales by 100 and rounds: 0.374 becomes 37 and shows 37%.
		sfxRatio = Mathf.Round(pAmount * 100 );

		// After rounding, only 0 passes this test. This branch is needed because the ### format
		// writes 0 as an empty string, so 0.004, which rounds to 0, would otherwise show just %.
		if(sfxRatio <= .005f)
		{
			sliderSFXAmount.text = zero.ToString() + "%";
		}
		else
		{
			sliderSFXAmount.text = sfxRatio.ToString("###") + "%";
		}

		// The raw slider value, not the rounded percent, is stored and sent to listeners.
		GlobalReference.data.player.volumeFX = pAmount;
		changeVolumeSFX.Call( pAmount );
	}


	void Event_Slider_Music( float pAmount )
	{
		// Uses the same rounding and zero handling as the effects slider.
		musicRatio = Mathf.Round(pAmount * 100 );

		if(musicRatio <= .005f)
		{
			sliderMusicAmount.text = zero.ToString() + "%";
		}
		else
		{
			sliderMusicAmount.text = musicRatio.ToString("###") + "%";
		}

		GlobalReference.data.player.volumeMusic = pAmount;
		changeVolumeMusic.Call( pAmount );
	}

	#endregion
}
