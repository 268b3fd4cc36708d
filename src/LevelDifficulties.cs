/*
 * Serializable list of named levels, each holding its own list of difficulty tiers.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelDifficulties
{
	[System.Serializable]
	public class Level
	{
		public string name;
		public List<DifficultyTiers> tiers;
	}

	public List<Level> levels;
}
