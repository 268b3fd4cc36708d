using UnityEngine;

public class GameUIButtonScaleDown : InputColliderTouchButton
{
	public float pressedScale = 0.9f;

	protected string buttonPressSFX = GlobalAudio.UI_BUTTON_PRESS;
	private Vector3 scale;
	private bool scaleSet;

	protected override void Start()
	{
		base.Start();
		if (!scaleSet) scale = transform.localScale;
		scaleSet = true;
	}

	public void OverrideScale(Vector3 pScale)
	{
		scale = pScale;
		scaleSet = true;
		transform.localScale = pScale;
	}

	public void OverrideButtonClick(string pClip)
	{
		buttonPressSFX = pClip;
	}

	protected override void Input_Pressed()
	{
		transform.localScale = scale * pressedScale;
		GlobalReference.audio.PlayClip(buttonPressSFX, "SFX");
		base.Input_Pressed();
	}

	protected override void Input_Released()
	{
		transform.localScale = scale;
		base.Input_Released();
	}

	protected override void Input_Canceled()
	{
		transform.localScale = scale;
		base.Input_Canceled();
	}
}
