using UnityEngine;
using System;

/// <summary>
/// Pairs an event payload with a callback through which a listener returns a result.
/// </summary>
public class EventReturn
{
    /// <summary>
    /// Variables
    /// </summary>
    public object input;

    /// <summary>
    /// Events
    /// </summary>
    public Action<object> __callback;

    /// <summary>
    /// Initializers
    /// </summary>
    public EventReturn(object pInput, Action<object> pReturn)
    {
        input = pInput;
        __callback = pReturn;
    }
}
