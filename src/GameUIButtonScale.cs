using UnityEngine;

public class GameUIButtonScale : InputColliderTouchButton
{
	public float pressedScale = 1.1f;

	private Vector3 scale;

	protected override void Start()
	{
		base.Start();
		scale = transform.localScale;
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
