/*
 * Serializable named group holding a list of level difficulty entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DifficultyTiers
{
    public string name;

    public List<LevelDifficulty> difficulties;
}
