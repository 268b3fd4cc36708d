/*
 * Loads one prefab at a time, chosen by name from prefabs, into container, either by direct calls
 * or through named EventManager events. Load unloads the previous instance first, and Unload
 * destroys it. Listeners are added in Awake and removed in OnDestroy, when the current instance is
 * also destroyed. An empty event name disables that event.
 */
using UnityEngine;

/// <summary>
/// PrefabLoader
/// </summary>
public class GameObjectAction_PrefabLoader : MonoBehaviour
{
    /// <summary>
    /// Variables
    /// </summary>
    public GameObject[] prefabs;
    public Transform container;
    public string eventLoad;
    public string eventUnload;

    /// <summary>
    /// References
    /// </summary>
    GameObject prefab;

    /// <summary>
    /// Awake
    /// </summary>
    public virtual void Awake()
    {
        Events_Set();
    }

    public virtual void OnDestroy()
    {
        Unload();

        Events_Clear();
    }

    /// <summary>
    /// Public
    /// </summary>
    public GameObject Load(string pName)
    {
        // Only the last loaded instance is tracked, so unloading first keeps a single instance in
        // container.
        Unload();

        prefab = GameObject.Instantiate(Find(pName)) as GameObject;
        prefab.transform.parent = container;
        // The instance sits at the container's local origin once it is parented.
        prefab.transform.localPosition = Vector3.zero;

        return prefab;
    }

    public void Unload()
    {
        if (prefab != null)
        {
            GameObject.Destroy(prefab);
            prefab = null;
        }
    }

    /// <summary>
    /// Matching is case-insensitive and returns the first match, so "Hero" finds a prefab named
    /// "hero". A name with no match returns null.
    /// </summary>
    public GameObject Find(string pName)
    {
        int i;
        GameObject found = null;

        for (i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i].name.ToLower() == pName.ToLower())
            {
                found = prefabs[i];
                break;
            }
        }

        return found;
    }

    /// <summary>
    /// Events
    /// </summary>
    void Events_Set()
    {
        if (eventLoad.Length > 0)
        {
            EventManager.AddListener(eventLoad, Event_Load);
        }

        if (eventUnload.Length > 0)
        {
            EventManager.AddListener(eventUnload, Event_Unload);
        }
    }

    void Events_Clear()
    {
        if (eventLoad.Length > 0)
        {
            EventManager.RemoveListener(eventLoad, Event_Load);
        }

        if (eventUnload.Length > 0)
        {
            EventManager.RemoveListener(eventUnload, Event_Unload);
        }
    }

    void Event_Load(object pPrefabName)
    {
        // The payload is cast directly, so the load event must carry the prefab name as a string.
        string prefabName = (string)pPrefabName;

        Load(prefabName);
    }

    void Event_Unload(object pData)
    {
        // The payload is ignored; any unload event destroys the current instance.
        Unload();
    }
}
