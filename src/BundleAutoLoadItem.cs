/*
 * Serializable pair of an item name and a container transform.
 */
using UnityEngine;

[System.Serializable]
public class BundleAutoLoadItem
{
    public string name;
    public Transform container;

    public BundleAutoLoadItem()
    {

    }
}
