/*
 * Serializable record of one owned store item, identified by its uid.
 */
using UnityEngine;

[System.Serializable]
public class DataPlayerInventory
{
    public string uid;

    public DataPlayerInventory() {

    }
    public DataPlayerInventory(string pUID)
    {
        uid = pUID;
    }
}
