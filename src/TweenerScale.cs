/*
 * Lerps a transform's local scale from one vector to another along an eased ratio, with the
 * subject defaulting to this object's transform.
 */
using UnityEngine;

public class TweenerScale : Tweener
{
	public Transform subject;
	public Vector3 from;
	public Vector3 to;
	public TweenHelper.EaseType ease;
	
	protected Transform _transform;
	protected TweenHelper.EaseMethod easeMethod;
	protected Vector3 _scale;

	public override void Init()
	{
		base.Init();
		if (subject == null)
			subject = transform;
		// The ease is fetched here and again in Play, so a changed ease applies from the next
		// Play.
		easeMethod = TweenHelper.EaseMethods[(int)ease];
		_transform = subject;
	}
	
	public override void Play(float pStartRatio, float pTime)
	{
		easeMethod = TweenHelper.EaseMethods[(int)ease];
		base.Play(pStartRatio, pTime);
	}
	
	public override void Lerp(float pRatio)
	{
		base.Lerp(pRatio);
		float ratio = easeMethod(0, 1, pRatio);
		_scale = from + (to - from) * ratio;
		_transform.localScale = _scale;
	}

	public void PlayTo(float pTime, Vector3 pDestination)
	{
		// Starts from the current local scale, so it can pick up from an interrupted tween.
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
