/*
 * Serializable level entry with its unlock flag, distance and drop ranges, and bonus levels.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataLevel
{
	public bool unlocked;

	public Range runDistanceRange;
	public Range coinDropRange;
	public float premiumDropChance;

	public List<DataLevelBonus> bonusLevels = new List<DataLevelBonus>();
}
