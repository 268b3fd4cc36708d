/*
 * Registry of spawned FishMeglamouth objects. It destroys one or all of them and keeps the list
 * matching what still exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeglamouthManager : MonoBehaviour
{
	public List<FishMeglamouth> meglamouths;

	private void Awake()
	{
		PlayGlobal.meglamouthManager = this;
	}

	public void DestroySpecific(FishMeglamouth pMeglamouth)
	{
		meglamouths.Remove(pMeglamouth);
		Destroy(pMeglamouth.gameObject);
	}

	public void DestroyAll()
	{
		for (int i = 0; i < meglamouths.Count; i++)
		{
			Destroy(meglamouths[i].gameObject);
		}

		// The list is cleared after the loop, since removing entries inside it would shift the
		// indices.
		meglamouths.Clear();
	}
}
