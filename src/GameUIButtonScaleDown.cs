/*
 * Button variant that shrinks to 0.9 while pressed and plays a click clip on the SFX channel on
 * each press. OverrideButtonClick swaps that clip.
 */
using UnityEngine;

public class GameUIButtonScaleDown : GameUIButtonScale
{
	protected string buttonPressSFX = GlobalAudio.UI_BUTTON_PRESS;

	public GameUIButtonScaleDown()
	{
		// Serialized inspector values are applied after construction, so a pressedScale saved on
		// the component replaces this 0.9.
		pressedScale = 0.9f;
	}

	public void OverrideButtonClick(string pClip)
	{
		buttonPressSFX = pClip;
	}

	protected override void Input_Pressed()
	{
		GlobalReference.audio.PlayClip(buttonPressSFX, "SFX");
		base.Input_Pressed();
	}
}
