/*
 * Shows the tutorial controls overlay with a sound. While the overlay is visible, it hides after
 * animTime seconds of Playing, or at once if the game leaves Playing. Hiding it during Playing
 * opens the dynamic objectives dialog set to close by itself.
 */
using UnityEngine;

public class TutorialOverlayManager : MonoBehaviour {
	
	public GameObject content;
	
	// fadeout timer
	private float timer;
	public float animTime = 3.5f;

	void Awake ()
	{
		PlayGlobal.overlayManager = this;
	}
	
	void Update () 
	{
		if(content.activeSelf)
		{
			if(PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
			{
				timer += Time.deltaTime;
				if(timer >= animTime)
				{
					ShowOverlay(false);
					timer = 0;
				}
			}
			else
			{
				ShowOverlay(false);
				timer = 0;
			}
		}
	}
	
	public void ShowOverlay(bool xVal = true)
	{
		content.SetActive(xVal);
		if(!xVal)
		{
			if(PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
			{
				PlayDialogs_DynamicObjectives dialogObjective = PlayGlobal.dialogs.Open("DYNAMIC OBJECTIVES") as PlayDialogs_DynamicObjectives;
				dialogObjective.SetCloseAutomatically();
			}
				
		}
		else
		{
			GlobalReference.audio.PlayClip("TUTORIAL CONTROLS IN", "SFX");
		}
	}
		
}
