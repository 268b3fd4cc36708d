/*
 * Serializable objective progress records. The base type holds the text, type, uid, goal, current
 * count, order and completion flags. Subclasses add a coin total, a run distance, or the fish
 * targeted by a jump objective, with the numeric extras starting at zero.
 */
using UnityEngine;


[System.Serializable]
public class DataPlayerObjective
{
    public string name;
    public string description;

    public DataObjectives.Type type;
    public string uid;

    public int goal;
    public int count;

    public int order;

    public bool completed;
    public bool readyToComplete;

    public DataPlayerObjective()
    {
    }
}

[System.Serializable]
public class DataPlayerObjective_Coin : DataPlayerObjective
{
    public float coinCount = 0.0f;
    public DataPlayerObjective_Coin()
    {
    }
}

[System.Serializable]
public class DataPlayerObjective_JumpSpecific : DataPlayerObjective
{
    public string fishName;
    public string fishUid;
    public Fish.Type fishType;
    public DataPlayerObjective_JumpSpecific()
    {
    }
}

[System.Serializable]
public class DataPlayerObjective_Run : DataPlayerObjective
{
    public float runCount = 0.0f;
    public DataPlayerObjective_Run()
    {
    }
}
