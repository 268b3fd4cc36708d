/*
 * Looks up a named event through EventManager and calls it with no argument.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationEvented : MonoBehaviour
{
    private void Event_Animation(string pEvent)
    {
        EventObject __event = EventManager.Get(pEvent);
        __event.Call();
    }
}
