/*
 * Base for staggered tweens over a list of game objects: the total time is split into overlapping
 * windows of nodeTime, one per object. Each Lerp computes every object's eased progress inside its
 * window and passes it to LerpItem, which subclasses override to apply it. Window order can be
 * shuffled on each Play.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenerMultiStagger : Tweener 
{
	public List<GameObject> objects;
	public TweenHelper.EaseType ease;
	public float nodeTime;
	public bool randomizeOrder;

	protected TweenHelper.EaseMethod easeMethod;
	
	protected Range[] ranges;
	protected int[] indexes;
	
	public override void Init()
	{
		base.Init();
		easeMethod = TweenHelper.EaseMethods[(int)ease];
		// Clearing indexes makes Init rebuild the straight order, so objects added since the last
		// Init get a slot.
		indexes= null;
		Indexes_Init();
		ranges = new Range[objects.Count];
		if (nodeTime > timeTotal)
		{
			Debug.LogError("Item time greater than node time!");
			nodeTime = timeTotal;
		}

		int i;
		// Example: total 3, nodeTime 1 and 2 objects give delta 1 and windows 0-1 and 1-2.
		float delta = (timeTotal - nodeTime) / ranges.Length;
		for (i = 0; i < ranges.Length; i++)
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
		for (i = 0; i< ranges.Length; i++)
		{
			ratio = ranges[indexes[i]].Ratio(pRatio * timeTotal);
			float eR = easeMethod(0, 1, ratio);
			// LerpItem receives the object's position in the list, not its window index.
			LerpItem(eR, i);
		}
	}
	
	protected virtual void LerpItem(float pRatio, int pIndex)
	{
	}
	
	/// <summary>
	/// Duplicates are ignored; a new object gets a window only after Init runs again, since ranges
	/// is sized there.
	/// </summary>
	public virtual void Add(GameObject pObject)
	{
		if (!objects.Contains(pObject))
			objects.Add(pObject);
	}

	private void Indexes_Randomize()
	{
		Indexes_Init();
		int i;

		List<int> list = new List<int>(indexes);
		for (i = 0; i<ranges.Length; i++)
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
			indexes = new int[objects.Count];
			for (int i = 0; i<indexes.Length; i++)
				indexes[i] = i;
		}
	}
}
