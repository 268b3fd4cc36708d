/*
 * Serializable record of one zone type's settings, holding values only, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class ZoneProfileData
{
	public enum zoneTypes
	{
		EasyStatic,
		MediumStatic,
		HardStatic,
		EasyMoving,
		MediumMoving,
		HardMoving
	}

	public zoneTypes zoneType;
	public float lifeSpan;
	public float fillTime;
	public float speed;
	public Vector2[] ranges;
	public int CoinRewardValue;
}
