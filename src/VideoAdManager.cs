/*
 * Shows rewarded videos by passing the completion callback, which receives a success flag, to
 * RewardedVideo.Request.
 */
using System;
using UnityEngine;
using FyberPlugin;

public class VideoAdManager : MonoBehaviour
{
	public enum AdType
	{
		Reward
	}

	private void Awake()
	{
		GlobalReference.videoAds = this;
	}

	public void ShowVideo(AdType pType, Action<bool> pCompleted)
	{
		RewardedVideo.Request(pCompleted);
	}
}
