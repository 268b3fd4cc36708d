/*
 * Tweens the position, rotation and scale of one transform together, each through its own from and
 * to pair and ease held in a nested vector class. Play works out which axes differ and resets each
 * value to its start, and Lerp then writes only the parts that have a changing axis, leaving the
 * rest free for other code. Init sets the subject and the ease methods that Play and Lerp rely on.
 */
using UnityEngine;

public class TweenerTransform : Tweener
{
	[System.Serializable]
	public class TweenerTransformVector
	{
		public Vector3 from;
		public Vector3 to;
		public TweenHelper.EaseType ease;
		
		[HideInInspector]
		public TweenHelper.EaseMethod easeMethod;
		[HideInInspector]
		public Vector3 value;
		[HideInInspector]
		public float ratio;
		[HideInInspector]
		public bool[] changed = new bool[3];

		public void Init()
		{
			easeMethod = TweenHelper.EaseMethods[(int)ease];
		}

		public bool Changed()
		{
			return changed[0] || changed[1] || changed[2];
		}

		public void UpdateChanged()
		{
			for (int i = 0; i < changed.Length; i++)
				changed[i] = from[i] == to[i] ? false : true;
		}

		/// <summary>
		/// Axes that do not change keep the value set in Play, which is from and equals to, so
		/// writing the whole vector leaves them in place.
		/// </summary>
		public void Lerp(float pRatio)
		{
			if (changed[0] || changed[1] || changed[2])
			{
				ratio= easeMethod(0,1,pRatio);
				for (int i=0; i<changed.Length; i++)
				{
					if (changed[i])
						value[i] = from[i] + (to[i]-from[i]) * ratio;
				}	
			}
		}
	}

	public Transform subject;
	public bool local;
	public TweenerTransformVector position;
	public TweenerTransformVector rotation;
	public TweenerTransformVector scale;

	private Transform _transform;
	
	public override void Init()
	{
		base.Init();
		if (subject == null)
			subject = transform;
		_transform = subject;
		// Seeds each value from the current transform; Play replaces these with the from vectors.
		SetFromTransform();
		position.Init();
		rotation.Init();
		scale.Init();
	}
	
	private void SetFromTransform()
	{
		if (local)
		{
			position.value = _transform.localPosition;
			rotation.value = _transform.localEulerAngles;
		}
		else
		{
			position.value = _transform.position;
			rotation.value = _transform.eulerAngles;
		}
		scale.value = _transform.localScale;
	}
	
	/// <summary>
	/// Sets the values and the subject's pose at once without tweening; scale is always local.
	/// </summary>
	public void SetTransfrom(Vector3 pPosition, Vector3 pEular, Vector3 pScale)
	{
		position.value = pPosition;
		rotation.value = pEular;
		scale.value = pScale;
			
		if (local) {
			subject.transform.localPosition = position.value;
			subject.transform.localEulerAngles = rotation.value;
		} else {
			subject.transform.position = position.value;
			subject.transform.eulerAngles = rotation.value;
		}
		subject.transform.localScale = scale.value;
	}
	
	public override void Play(float pStartRatio, float pTime)
	{
		position.UpdateChanged();
		rotation.UpdateChanged();
		scale.UpdateChanged();

		position.value = position.from;
		rotation.value = rotation.from;
		scale.value = scale.from;
		
		base.Play(pStartRatio, pTime);
	}
	
	public override void Lerp(float pRatio)
	{
		base.Lerp(pRatio);
		
		position.Lerp(pRatio);
		rotation.Lerp(pRatio);
		scale.Lerp(pRatio);

		if (position.Changed())
		{
			if (local)
				_transform.localPosition = position.value;
			else
				_transform.position = position.value;
		}

		if (rotation.Changed())
		{
			if (local)
				_transform.localEulerAngles = rotation.value;
			else
				_transform.eulerAngles = rotation.value;
		}

		if (scale.Changed())
			_transform.localScale = scale.value;
	}
}
