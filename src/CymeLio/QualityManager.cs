/*
 * Picks quality tier 0, 1 or 2 from the larger screen side, then calls the overridable Set.
 */
using UnityEngine;

namespace CymeLio
{
public class QualityManager : MonoBehaviour
{
	protected int qualitySetting;

	protected virtual void Awake()
	{
		int size = Mathf.Max(Screen.width, Screen.height);
		// For example, a larger side of 1920 gives 1, 2048 gives 0 and 800 gives 2.
		qualitySetting = size >= 2048 ? 0 : (size >= 960 ? 1 : 2);
		Set();
	}

	public virtual void Set()
	{
	}
}
}
