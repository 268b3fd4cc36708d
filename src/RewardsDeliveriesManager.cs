/*
 * Serializable settings for one bird kind: a display name, a type, a spawn weight, and the
 * weighted payloads it can deliver.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RewardsDeliveriesManager 
{
	public enum birdTypes
	{
		commonBird,
		RareBird,
        bonusBird
	}
	
	public string birdName = "Bird Name";
	public birdTypes birdType;
	public int spawnChance;
	public List<RewardsDeliveryData> payloads = new List<RewardsDeliveryData>();
}
