// Stands in for the Fyber rewarded-video SDK: no video is ever available here.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public static class RewardedVideo
	{
		public static void Request(Action<bool> pFinished)
		{
			Debug.Log("Fyber rewarded video: no video available");
			pFinished(false);
		}
	}
}
