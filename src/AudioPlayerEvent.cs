/*
 * Pairs a playback position in seconds with an action that AudioPlayer.Update runs when that
 * position is crossed. Sort orders events by ascending time.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AudioPlayerEvent
{
    public float time;
    public Action<AudioPlayer> __action;

    public AudioPlayerEvent(float pTime, Action<AudioPlayer> pAction)
    {
        time = pTime;
        __action = pAction;
    }

    public static int Sort(AudioPlayerEvent pA, AudioPlayerEvent pB)
    {
        return pA.time.CompareTo(pB.time);
    }
}
