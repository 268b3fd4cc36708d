/*
 * Adds inspector-configured event calls at the start and at each completion, after the C# event
 * listeners run.
 */
using UnityEngine;

public class TweenerEvented : Tweener
{
    public EventObjectData eventStart;
    public EventObjectData eventComplete;

    protected override void Event_Started()
    {
        base.Event_Started();
        eventStart.Call();
    }

    protected override void Event_Completed()
    {
        base.Event_Completed();
        eventComplete.Call();
    }
}
