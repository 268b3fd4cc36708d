/*
 * Scales several transforms from one vector to another with staggered starts: each item gets its
 * own window of nodeTime within the total tween time. Lerp turns the overall ratio into each
 * window's ratio before easing, and the order of windows can be reshuffled on each Play.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenerMultiScaleStagger : Tweener
{
	public Transform[] transforms;
	public Vector3 from;
	public Vector3 to;
	public TweenHelper.EaseType ease;
	public float nodeTime;
	public bool randomizeOrder;

	private TweenHelper.EaseMethod easeMethod;

	private Range[] ranges;
	private int[] indexes;
	
	private Vector3 scale;
	
	public override void Init()
	{
		base.Init();
		easeMethod = TweenHelper.EaseMethods[(int)ease];
		Indexes_Init();
		ranges = new Range[transforms.Length];
		if (nodeTime > timeTotal) {
			Debug.LogError("Item time greater than node time!");
			nodeTime = timeTotal;
		}
		
		int i;
		// Windows start delta apart and each lasts nodeTime: total 2, nodeTime 1 and 4 items give
		// delta 0.25 and windows 0-1, 0.25-1.25, 0.5-1.5, 0.75-1.75.
		float delta = (timeTotal - nodeTime) / ranges.Length;
		for (i=0; i<ranges.Length; i++)
			ranges[i] = new Range(i * delta, (i * delta) + nodeTime);
	}
	
	public override void Play(float pStartRatio, float pTime)
	{
		if (randomizeOrder)
			Indexes_Randomize();
		base.Play(pStartRatio, pTime);
	}
	
	public override void Lerp(float pRatio)
	{
		
		
		base.Lerp(pRatio);

		int i;
		float ratio = 0;
		for (i=0; i<transforms.Length; i++)
		{
			// indexes maps each transform to its window, so shuffling changes which item moves
			// first.
			ratio = ranges[indexes[i]].Ratio(pRatio * timeTotal);
			float eR = easeMethod(0,1,ratio);
			scale.x = from.x + (to.x - from.x) * eR;
			scale.y = from.y + (to.y - from.y) * eR;
			scale.z = from.z + (to.z - from.z) * eR;
			transforms[i].localScale = scale;
		}
	}

	/// <summary>
	/// Draws each window index once without replacement, giving a permutation of the order indexes
	/// already holds.
	/// </summary>
	private void Indexes_Randomize()
	{
		Indexes_Init();
		int i;
		
		List<int> list = new List<int>(indexes);
		for (i=0; i<ranges.Length; i++)
		{
			int ri = Random.Range(0, list.Count);
			indexes[i] = list[ri];
			list.RemoveAt(ri);
		}
		list = null;
	}

	private void Indexes_Init()
	{
		if (indexes == null || indexes.Length <= 0)
		{
			indexes = new int[transforms.Length];
			for (int i=0; i<indexes.Length; i++)
				indexes[i] = i;
		}
	}
}
