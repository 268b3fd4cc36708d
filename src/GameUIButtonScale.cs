/*
 * Touch button that scales its transform by pressedScale while held and restores a stored base
 * scale on release or cancel. The base scale comes from the transform at Start, unless
 * OverrideScale set one earlier.
 */
using UnityEngine;

public class GameUIButtonScale : InputColliderTouchButton
{
	public float pressedScale = 1.1f;

	private Vector3 scale;
	private bool scaleSet;

	protected override void Start()
	{
		base.Start();
		// Skipped when OverrideScale ran before Start, so Start won't replace the chosen scale
		// with the current one.
		if (!scaleSet) scale = transform.localScale;
		scaleSet = true;
	}

	public void OverrideScale(Vector3 pScale)
	{
		scale = pScale;
		scaleSet = true;
		transform.localScale = pScale;
	}

	protected override void Input_Pressed()
	{
		transform.localScale = scale * pressedScale;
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
