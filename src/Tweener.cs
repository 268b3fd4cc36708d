/*
 * Drives a normalized 0 to 1 progress value over timeTotal seconds and reports it through Lerp,
 * which subclasses override to animate something. Play resets progress and starts either at once
 * or after an optional delay. Update advances the delay, then the main timer, both scaled by
 * speed, and handles finishing, looping and ping-pong reversal. Listeners subscribe to the
 * started, completed and per-step events, and Clear drops them all.
 */
using System;
using UnityEngine;

public class Tweener : MonoBehaviour
{
    public string uid;
    public bool playOnStart;
    public bool loop;
    public bool pingPong;
    public bool playWithOffset;
    public bool randomizeOffset;
    public float randomMin = 1.3f;
    public float randomMax = 1.5f;
    public float timeTotal = 1f;
    public float offsetTimeTotal = 1f;

    [HideInInspector]
    public float speed = 1f;
    [HideInInspector]
    public bool active;
    [HideInInspector]
    public bool offSetActive;
    [HideInInspector]
    public float time;
    [HideInInspector]
    public float ratio;
    [HideInInspector]
    public float ratioPrevious;
    [HideInInspector]
    public float offsetTime;


    [HideInInspector]
    public bool goBack;
    [HideInInspector]
    public event Action __started;
    [HideInInspector]
    public event Action __completed;
    [HideInInspector]
    public event Action<float> __lerp;

    protected virtual void Awake()
    {
        Init();
    }

    protected virtual void Start()
    {
        if (playOnStart)
            Play();
    }

    protected virtual void Update()
    {
        if(offSetActive)
        {
            // When the delay runs out, the tween starts advancing in this same frame, because the
            // active check follows.
            offsetTime += Time.deltaTime * speed;

            if(offsetTime >= offsetTimeTotal)
            {
                active = true;
                offSetActive = false;
            }
        }

        if (active)
        {
            time += Time.deltaTime * speed;
            float __ratio = time / timeTotal;

            // At the end a non-looping tween snaps to 1 and stops, while a looping one keeps the
            // overflow: with timeTotal 1 and time 1.2, the next cycle starts at 0.2.
            if (time >= timeTotal)
            {
                if (!loop)
                {
                    Lerp(1f);
                    active = false;
                }
                else
                {
                    // Ping-pong flips direction at each cycle end, so the next cycle lerps from 1
                    // down to 0.
                    if (pingPong)
                    {
                        if (!goBack)
                        {
                            goBack = true;
                        }
                        else
                        {
                            goBack = false;
                        }
                    }

                    time %= timeTotal;
                }

                // Fires at the end of every loop cycle, not only at the final end.
                Event_Completed();
            }
            else
            {
                if (goBack)
                    Lerp(1f - __ratio);
                else
                    Lerp(__ratio);
            }
        }
    }

    protected virtual void OnDestroy()
    {
        Clear();
    }

    public virtual void Init()
    {
    }

    public virtual void Play()
    {
        Play(0f, timeTotal);
    }

    public virtual void Play(float pStartRatio, float pTime)
    {
        timeTotal = pTime;
        // Example: a start ratio of 0.5 with pTime 2 starts time at 1 second.
        time = pStartRatio * timeTotal;
        ratio = ratioPrevious = pStartRatio;
        goBack = false;
        Lerp(pStartRatio);

        if(!playWithOffset)
        {
            active = true;
        }
        else
        {
            if(randomizeOffset)
                offsetTimeTotal = UnityEngine.Random.Range(randomMin, randomMax);

            offsetTime = 0;
            offSetActive = true;
        }

        Event_Started();
    }

    public virtual void Lerp(float pRatio)
    {
        ratioPrevious = ratio;
        ratio = pRatio;

        if (__lerp != null)
            __lerp(pRatio);
    }

    public virtual void Clear()
    {
        __started = null;
        __completed = null;
        __lerp = null;
    }

    /// <summary>
    /// Advances one frame by hand, using the current Time.deltaTime.
    /// </summary>
    public virtual void Pump()
    {
        Update();
    }

    public virtual void Stop()
    {
        active = false;
        offSetActive = false;
    }

    public virtual void Resume()
    {
        // Restarts from the last lerped ratio; direction resets to forward and any offset delay
        // applies again.
        Play(ratio, timeTotal);
    }

    protected virtual void Event_Started()
    {
        if (__started != null)
            __started();
    }

    protected virtual void Event_Completed()
    {
        if (__completed != null)
            __completed();
    }
}
