/*
 * Keeps exactly one of the listed objects active. Awake applies startIndex, and Set activates the
 * object at the given index while deactivating all the others.
 */
using UnityEngine;

/// <summary>
/// GameObjectSwitcher
/// </summary>
[AddComponentMenu("Core/Game Object Actions/Game Object Switcher")]
public class GameObjectAction_GameObjectSwitcher : MonoBehaviour
{
    /// <summary>
    /// Variables
    /// </summary>
    public int startIndex;
    public GameObject[] objects;

    /// <summary>
    /// References
    /// </summary>
    int index;

    /// <summary>
    /// Initializers
    /// </summary>
    public void Awake()
    {
        Set(startIndex);
    }

    /// <summary>
    /// Public
    /// </summary>
    public void Set(int pIndex)
    {
        int i;
        for (i = 0; i < objects.Length; i++)
        {
            // An index outside 0 to Length - 1, such as -1, deactivates every object. With three
            // objects, Set(1) leaves only objects[1] active.
            if (i == pIndex)
            {
                objects[i].SetActive(true);
            }
            else 
            {
                objects[i].SetActive(false);
            }
        }

        index = pIndex;
    }
}
