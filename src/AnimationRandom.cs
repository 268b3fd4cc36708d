/*
 * Plays a randomly chosen clip from a list on a target Animation, and between plays waits a random
 * time drawn from a range through Global's wait queue. Enabling the component schedules a wait
 * that ends in Play, and Stop cancels any pending wait and halts the target.
 */
using System;
using UnityEngine;

public class AnimationRandom : MonoBehaviour
{
    public string[] animations;
    public Animation target;
    public Range interval;
    public bool playOnStart = true;
    public enum State { Idle, Playing, Waiting }
    protected State state;

    private Global.WaitItem waitHandle;

    private void Start()
    {
        if (playOnStart)
            Play();
    }

    private void OnDestroy()
    {
        if (Global.instance != null)
            Stop();
    }

    private void OnEnable()
    {
        Event_Animation_Completed();
    }

    public void Play()
    {
        Stop();
        state = State.Playing;
        // The integer overload of Random.Range excludes the max, so the index covers 0 to
        // Length-1.
        int index = UnityEngine.Random.Range(0, animations.Length);
        target.Play(animations[index]);
    }

    public void Stop()
    {
        state = State.Idle;
        target.Stop();
        Global.instance.Wait_Remove(waitHandle);
    }

    private void Event_Animation_Completed()
    {
        Global.instance.Wait_Remove(waitHandle);
        state = State.Waiting;
        waitHandle = Global.instance.Wait(interval.Random(), () => {
            Play();
        });
    }
}
