/*
 * Unity scene helpers: find the first camera on an object or its ancestors, set a layer on a whole
 * hierarchy, and pose an Animation at a given clip time.
 */
using UnityEngine;

public static class UnityHelper
{
	public static Camera FindCameraUpTree(GameObject pObject)
	{
		// Starts at the object itself, so its own camera wins over a parent's. Returns null when
		// no object in the chain has one.
		for (Transform t = pObject.transform; t != null; t = t.parent)
		{
			Camera c = t.GetComponent<Camera>();
			if (c != null) return c;
		}
		return null;
	}

	public static void SetLayerRecursively(GameObject pObject, int pLayer)
	{
		pObject.layer = pLayer;
		for (int i = 0; i < pObject.transform.childCount; i++)
		{
			SetLayerRecursively(pObject.transform.GetChild(i).gameObject, pLayer);
		}
	}

	public static void Animation_SampleAt(float pTime, string pClip, Animation pAnimation)
	{
		AnimationState state = pAnimation[pClip];
		if (state == null) return;

		// The state is enabled only for Sample and then disabled again, so the pose is applied but
		// the clip doesn't go on playing.
		state.time = pTime;
		state.enabled = true;
		pAnimation.Sample();
		state.enabled = false;
	}

	public static void Animation_SampleLast(string pClip, Animation pAnimation)
	{
		AnimationState state = pAnimation[pClip];
		// Samples at the clip's length, its last frame, and does nothing for an unknown clip.
		if (state != null) Animation_SampleAt(state.length, pClip, pAnimation);
	}
}
