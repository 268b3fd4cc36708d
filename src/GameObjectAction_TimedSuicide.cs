/*
 * Destroys its own GameObject once timeTotal seconds of frame time have passed since its first
 * Update.
 */
using UnityEngine;

/// <summary>
/// TimedSuicide
/// </summary>
public class GameObjectAction_TimedSuicide : MonoBehaviour
{
    /// <summary>
    /// References
    /// </summary>
    float time;

    /// <summary>
    /// Inspector
    /// </summary>
    [SerializeField]
    float timeTotal;

    public virtual void Update()
    {
        time += Time.deltaTime;
        // With timeTotal at 0 the object is destroyed on its first Update. Destroy takes effect at
        // the end of the frame, so Dispose may run again until then.
        if (time >= timeTotal)
        {
            Dispose();
        }
    }

    public void Dispose()
    {
        GameObject.Destroy(gameObject);
    }
}
