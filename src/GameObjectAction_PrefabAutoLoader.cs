/*
 * Instantiates source as a child at the local origin in Awake and destroys that instance in
 * OnDestroy. Load first unloads, so at most one instance made by this component exists.
 */
using UnityEngine;

/// <summary>
/// PrefabLoader
/// </summary>
public class GameObjectAction_PrefabAutoLoader : MonoBehaviour
{
    /// <summary>
    /// Variables
    /// </summary>
    public GameObject source;

    /// <summary>
    /// References
    /// </summary>
    GameObject prefab;

    /// <summary>
    /// Awake
    /// </summary>
    public virtual void Awake()
    {
        Load();
    }

    public virtual void OnDestroy()
    {
        Unload();
    }

    /// <summary>
    /// Public
    /// </summary>
    public void Load()
    {
        // Unloading first means a repeated Load replaces the instance instead of adding a second
        // one.
        Unload();

        prefab = GameObject.Instantiate(source) as GameObject;
        // Parenting before setting localPosition puts the instance exactly at this object's
        // origin.
        prefab.transform.parent = transform;
        prefab.transform.localPosition = Vector3.zero;
    }

    public void Unload()
    { 
        if (prefab != null)
        {
            GameObject.Destroy(prefab);
            prefab = null;
        }
    }
}
