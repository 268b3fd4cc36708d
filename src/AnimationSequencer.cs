/*
 * Drives several sequence parts from one controlling clip on this object: parts are prepared and
 * indexed by name in Awake, then played by name, and delimited strings become named event calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class AnimationSequencer : MonoBehaviour
{
    public AnimationSequencePart[] parts;
    public string sequencerAnimation;
    public string parameterDelimiter;

    private Dictionary<string, AnimationSequencePart> _parts; 
    [HideInInspector]
    public float keyframeValue;

    public virtual void Awake()
    {
        _parts = new Dictionary<string, AnimationSequencePart>();

        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].Init();
            // Dictionary.Add throws on a duplicate part name, so every part name must be unique.
            _parts.Add(parts[i].name, parts[i]);
        }
    }

    public void Play()
    {
        GetComponent<Animation>().Play(sequencerAnimation);
    }

    public void PlayPart(string pName)
    {
        if(_parts.ContainsKey(pName))
        {
            AnimationSequencePart __part = _parts[pName];
            __part.Play();
        }
    }

    public void PlayEvent(string pEventData)
    {
        // Example: with delimiter "|", "Open|door" calls event "Open" with parameter "door"; empty
        // pieces are dropped, so at least two non-empty pieces are needed.
        string[] __split = pEventData.Split(new string[] { parameterDelimiter }, StringSplitOptions.RemoveEmptyEntries);
        string __event = __split[0];
        string __parameter = __split[1];
        EventObject __eventObject = EventManager.Get(__event);
        __eventObject.Call(__parameter);
    }
}
