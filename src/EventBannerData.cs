/*
 * A serializable record pairing an event type with the title and description text used when a
 * banner of that type is built.
 */
using System;
using UnityEngine;

[Serializable]
public class EventBannerData  {

	public enum EventTypes
	{
        CompletedObjective,
		UnlockedBonusLevel,
        UnlockedNewEnvironment,
		ItemsAvailableInStore,
        RewardEarnedDialog,
	}

    public EventTypes eventType;

	public string eventTitle = string.Empty;

	public string eventDescription = string.Empty;


}
