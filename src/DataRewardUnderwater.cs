/*
 * Serializable entry for one underwater reward: display text, resource name, drop chance, amount
 * range and reward kind.
 */
using UnityEngine;

[System.Serializable]
public class DataRewardUnderwater
{
    public enum Type { None, Coin, Pelt }

    public string name;
    public string description;

    public string resource;
    public int dropChance;

    public Range rewardRange;
    public Type type;

    public DataRewardUnderwater()
    {

    }
}
