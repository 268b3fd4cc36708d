/*
 * Moves a transform between two positions, in world or local space, along an eased ratio,
 * optionally passing that ratio through a separate curve per axis. Init picks the subject, falling
 * back to this object's transform when findSubject is set, and Play re-reads the subject and the
 * ease before starting.
 */
using UnityEngine;

public class TweenerPosition : Tweener
{
	public Transform subject;
	public bool local;
	public Vector3 from;
	public Vector3 to;
	public TweenHelper.EaseType ease;

	public bool useCurve;
	public AnimationCurve curveX;
	public AnimationCurve curveY;
	public AnimationCurve curveZ;

	protected Transform _transform;
	protected TweenHelper.EaseMethod easeMethod;
	protected Vector3 _position;

	public bool findSubject = true;

	public override void Init()
	{
		base.Init();
		if (findSubject && subject == null)
			subject = transform;
		if (subject != null)
			_transform = subject;
	}

	public override void Play(float pStartRatio, float pTime)
	{
		// if the target changes during the time we must reset the stuff here:
		_transform = subject;
		easeMethod = TweenHelper.EaseMethods[(int)ease];
		base.Play(pStartRatio, pTime);
	}

	public override void Lerp(float pRatio)
	{
		base.Lerp(pRatio);
		float ratio = easeMethod(0, 1, pRatio);

		if (useCurve)
		{
			// Each curve maps the eased ratio to that axis's progress, so a curve rising past 1
			// overshoots the target.
			_position.x = from.x + (to.x - from.x) * curveX.Evaluate(ratio);
			_position.y = from.y + (to.y - from.y) * curveY.Evaluate(ratio);
			_position.z = from.z + (to.z - from.z) * curveZ.Evaluate(ratio);
		} 
		else
			_position = from + (to - from) * ratio;

		if (local)
			_transform.localPosition = _position;
		else
			_transform.position = _position;
	}

	public void PlayTo(float pTime, Vector3 pDestination)
	{
		// Starts from the current position in the chosen space, so an interrupted tween continues
		// from where it stopped.
		from = local ? _transform.localPosition : _transform.position;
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
