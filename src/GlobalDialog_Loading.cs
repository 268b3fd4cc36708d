/*
 * Loading-screen dialog. Set stores the scene name, and Opened loads that scene after a 0.1 second
 * wait. Progress events update the percentage text, and the completion event applies the saved
 * music and effects volumes, starts the main theme and closes the dialog. Closed then opens
 * character select or the main menu.
 */
#region Standrd


#endregion

#region Unity

using UnityEngine;

#endregion

public class GlobalDialog_Loading : Dialog
{
	
	public TMPro.TextMeshPro percent;

	private string scene;

	private void Update()
	{
	}

	public void Set(string pScene)
	{
		scene = pScene;

		percent.text = "LOADING";
	}

	public override void Opened()
	{

		base.Opened();

		Global.instance.Wait(0.1f, () => {

			Application.LoadLevel(scene);

		});
	}
	
	public override void Close()
	{
		base.Close();
	}

	public override void Closed()
	{
		base.Closed();

		// Character select is shown if no value has ever been saved under that key or the
		// tutorial's first phase is not complete. Both conditions must be met to reach the main
		// menu.
		if(!PlayerPrefs.HasKey("CHARACTER SELECT") || !PlayGlobal.tutorialManager.completedFirstPhase) {
			PlayGlobal.dialogs.Open("CHARACTER SELECT");
		} else {
			PlayGlobal.dialogs.Open("MAIN MENU");
		}
		
		GlobalReference.watchKitManager.Init();
	}

	protected override void Events_Set()
	{
		base.Events_Set();

		EventManager.AddListener("Scene_Loading", Event_Load_Progress);
		EventManager.AddListener("Scene_Loaded", Event_Load_Complete);
	}

	protected override void Events_Clear()
	{
		EventManager.RemoveListener("Scene_Loading", Event_Load_Progress);
		EventManager.RemoveListener("Scene_Loaded", Event_Load_Complete);
	}
	private void Event_Load_Progress(object pData)
	{
		// The event data must be a boxed float; any other type throws an InvalidCastException when
		// unboxed.
		float amount = (float) pData;

		if(percent)
		{
			// A progress of 0.456 is floored from 45.6 and shown as "LOADING 45%".
			percent.text = "LOADING " + Mathf.Floor(amount * 100).ToString() + "%";
		}
	}

	private void Event_Load_Complete(object pData)
	{
		EventObject volMusic = EventManager.Get("volumeMusic");
		EventObject volSFX = EventManager.Get("volumeSFX");

		// Volumes are applied only if both events exist and player data is loaded. Otherwise the
		// problem is only logged, and the theme still starts.
		if(volMusic != null && volSFX != null && GlobalReference.data != null && GlobalReference.data.player != null)
		{
			volMusic.Call(GlobalReference.data.player.volumeMusic);
			volSFX.Call(GlobalReference.data.player.volumeFX);
		}
		
		else
		{
			Debug.Log("!!!!! Was not able to set audio on loaded");
		}

		GlobalReference.audio.PlayMainTheme();
	
		Close();
	}

}
