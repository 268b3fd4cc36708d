/*
 * Gives a transform's x and y scale an elastic, wobbling approach to a target while z is held at
 * 1. An elastic ease drives the base scale, and cosine and sine waves with their own oscillation
 * counts add a swing on x and y that fades out as the ratio nears 1.
 */
using UnityEngine;

public class TweenerStretchAndSquash : Tweener
{
	public Transform subject;
	public Vector3 from;
	public Vector3 to;

	public Vector2 oscillations = new Vector2(3,3);
	public float oscillationOffset = 1;

	protected Transform _transform;
	protected Vector3 _scale;

	public override void Init()
	{
		base.Init();
		if (subject == null)
			subject = transform;
		_transform = subject;
	}
	
	public override void Lerp(float pRatio)
	{
		base.Lerp(pRatio);
		float ratio = TweenHelper.Ease_Elastic_Out(0, 1, pRatio);

		// The waves use the raw ratio and are damped by (1 - ratio) both here and where they are
		// applied, so the swing terms reach 0 at ratio 1.
		float osX = Mathf.Cos(Mathf.PI * 2 * oscillations.x * pRatio) * (1 - pRatio);
		float osY = Mathf.Sin(Mathf.PI * 2 * oscillations.y * pRatio) * (1 - pRatio);
		
		_scale.x = from.x + (to.x - from.x) * ratio;
		_scale.y = from.y + (to.y - from.y) * ratio;
		// The interpolated scale is multiplied by the eased ratio once more, then the swing is
		// added on top.
		_scale.x = _scale.x * ratio + _scale.x * (1 - pRatio) * osX * oscillationOffset;
		_scale.y = _scale.y * ratio + _scale.y * (1 - pRatio) * osY * oscillationOffset;
		_scale.z = 1;

		_transform.localScale = _scale;
	}
	public void PlayTo(float pTime, Vector3 pDestination)
	{
		from = _transform.localScale;
		to = pDestination;
		Play(0, pTime);
	}
	public void PlayFromTo(float pTime, Vector3 pOrigin, Vector3 pDestination)
	{
		from = pOrigin;
		to = pDestination;
		Play(0, pTime);
	}
}
