/*
 * Serializable settings for one named clip: ranges from which volume, pan and pitch are drawn on
 * each play, plus the loop flag, weight and player events.
 */
using UnityEngine;

[System.Serializable]
public class AudioPlayerClip
{
    public string name;
    public AudioClip clip;
    public bool loop;
    public byte weight;
    [HideInInspector]
    public AudioPlayerEvent[] events;
    public Range volume = new Range(1, 1);
    public Range pan = new Range(0, 0);
    public Range pitch = new Range(1, 1);

    public AudioPlayerClip()
    {
        name = null;
        clip = null;

        Default();
    }

    /// <summary>
    /// Restores fixed volume 1, pan 0, pitch 1, no loop and weight 0. Name, clip and events are
    /// left as they are.
    /// </summary>
    public void Default()
    {
        loop = false;
        volume = new Range(1, 1);
        pan = new Range(0, 0);
        pitch = new Range(1, 1);
        weight = 0;
    }
}
