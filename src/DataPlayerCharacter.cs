/*
 * Serializable record of one owned character: its uid and the ids of its owned costumes. The
 * constructor copies the given array into a new list.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class DataPlayerCharacter
{
    public string uid;
    public List<string> costumes = new List<string>();

    public DataPlayerCharacter()
    {

    }
    public DataPlayerCharacter(string pUID, string[] pCostumes)
    {
        uid = pUID;
        costumes = new List<string>(pCostumes);
    }
}
