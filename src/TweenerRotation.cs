/*
 * Rotates a transform by lerping Euler angles from one vector to another after easing the ratio,
 * in world or local space; the subject defaults to this object's transform.
 */
using UnityEngine;

public class TweenerRotation : Tweener
{
	public Transform subject;
	public bool local;
	public Vector3 from;
	public Vector3 to;
	public TweenHelper.EaseType ease;
	
	protected Transform _transform;
	protected TweenHelper.EaseMethod easeMethod;
	protected Vector3 _rotation;
	
	public override void Init()
	{
		base.Init();
		if (subject == null)
			subject = transform;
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
		// Angles are lerped per component, not along the shortest arc: from 350 to 10 the rotation
		// swings back through 180.
		_rotation = Vector3.Lerp(from, to, ratio);
		if (local)
			_transform.localEulerAngles = _rotation;
		else
			_transform.eulerAngles = _rotation;
	}

	public void PlayTo(float pTime, Vector3 pDestination)
	{
		// Unity reports read-back angles in 0 to 360, so from a pose of -90 this starts at 270.
		from = local ? _transform.localEulerAngles : _transform.eulerAngles;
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
