/*
 * Serializable record naming a collectible prefab, with its spawn distance, a hidden displayed
 * flag and a lifetime that defaults to three seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class CollectiblePrefabs
{
    public string PrefabName;
    public float Distance;
    [HideInInspector]
    public bool Displayed = false;
    public float Lifetime = 3f;

    public CollectiblePrefabs()
    {
        
    }
}
