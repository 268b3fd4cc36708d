/*
 * Serializable underwater obstacle tables, nested three levels deep. Each obstacle has a resource
 * and a spawn chance. Each set groups obstacles with a spawn-rate range, a fish cap and a chance
 * to spawn fish at the character level. A named entry holds a list of these sets.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class DataUnderwaterObstacle
{
    public string name;
    public string description;

    public string resource;
    public int chance;

    public DataUnderwaterObstacle()
    {

    }
}

[System.Serializable]
public class DataUnderwaterObstacles
{
    public string name;

    public List<DataUnderwaterObstacle> obstacles = new List<DataUnderwaterObstacle>();

    public Range spawnRate;

    public int totalAllowedFish;

    public float chanceToSpawnFishAtCharacterLevel;

    public DataUnderwaterObstacles()
    {

    }
}

[System.Serializable]
public class DataUnderwaterObstaclesLevel
{
    public string name;

    public List<DataUnderwaterObstacles> levels = new List<DataUnderwaterObstacles>();

    public DataUnderwaterObstaclesLevel()
    {
    }
}
