/*
 * Wraps one AudioSource and its TweenerVolume as a player tied to a channel. Effective volume and
 * pitch are the player's own values times the channel's, and Load and Play push these into the
 * source. Each frame, Update fires the time-based events crossed since the previous frame,
 * including across a loop wrap, and clears the playing flag once the source stops. Fade drives the
 * tween and reports completion once through Event_Faded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(TweenerVolume))]
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// True from Play until Stop, or until Update sees that the source has stopped. RefreshVolume
    /// and ResetResume use it to restart a source that has stopped.
    /// </summary>
    [HideInInspector]
    public bool playing;
    /// <summary>
    /// Weight value handed in through Load; this class only stores it.
    /// </summary>
    [HideInInspector]
    public byte weight;
    [HideInInspector]
    public GameObject boundBy;

    protected float _volume = 1;
    protected float _pitch = 1;
    /// <summary>
    /// Source playback position seen last frame; it is the lower bound of the window Update checks
    /// events against.
    /// </summary>
    protected float _time;

    protected AudioChannel channel;

    [HideInInspector]
    public AudioSource _audio;
    [HideInInspector]
    public TweenerVolume volumeTransform;

    protected AudioPlayerEvent[] events;

    /// <summary>
    /// One-shot callback for the current Fade, cleared before it runs.
    /// </summary>
    public Action<AudioPlayer> __faded;

    //-----------------------
    // MonoBehaviour
    //-----------------------
    protected virtual void Awake()
    {
        volumeTransform = GetComponent<TweenerVolume>();
        volumeTransform.player = this;

        _audio = GetComponent<AudioSource>();
        // Lets this player keep sounding while AudioListener.pause is set.
        _audio.ignoreListenerPause = true;
    }

    protected virtual void OnDestroy()
    {
        Stop();
        Unbind();
        Events_Clear();
    }

    protected virtual void Update()
    {
        if (playing)
        {
            int i;

            float currentTime = GetComponent<AudioSource>().time;

            if (events != null)
            {
                for (i = 0; i < events.Length; i++)
                {
                    // With no wrap (time moved forward), this fires events in [_time,
                    // currentTime). After a loop wrap, it fires events at or after the old time or
                    // before the new one. Example on a 5 s loop going from 4.9 to 0.1: events at
                    // 4.95 and 0.05 both fire, and one at 2 does not.
                    if (currentTime >= _time ? events[i].time >= _time && events[i].time < currentTime : events[i].time >= _time || events[i].time < currentTime)
                    {
                        events[i].__action(this);

                        // An action may clear the event list, for example through
                        // Events_ClearPlayerEvents, so iteration stops instead of indexing a null
                        // array.
                        if (events == null)
                        {
                            break;
                        }
                    }
                }
            }

            _time = currentTime;

            //-----------------------

            if (GetComponent<AudioSource>().isPlaying == false)
            {
                // Only clears the flag; the player keeps its clip and events.
                Completed();
            }
        }
    }

    //-----------------------
    // Properties
    //-----------------------
    public float time
    {
        get
        {
            return _time;
        }
        set
        {
            _time = value;
            GetComponent<AudioSource>().time = _time;
        }
    }

    /// <summary>
    /// Example: own volume 0.5 on a channel at 0.8 gives 0.4. A muted channel gives 0.
    /// </summary>
    public float volume
    {
        get
        {
            float vol = _volume;

            if (channel != null)
            {
                vol = vol * channel.volume * (channel.mute ? 0 : 1);
            }

            return vol;
        }
        set
        {
            // Stores the player's own value. The value pushed to the source includes the channel
            // factor.
            _volume = value;
            RefreshVolume();
        }
    }

    public float pitch
    {
        get
        {
            float pitch = _pitch;

            if (channel != null)
            {
                pitch = pitch * channel.pitch;
            }

            return pitch;
        }
        set
        {
            _pitch = value;
            RefreshPitch();
        }
    }

    //-----------------------
    // Commands
    //-----------------------
    public void Init(AudioChannel pChannel)
    {
        channel = pChannel;
    }

    /// <summary>
    /// Stores settings and writes them to the source without starting playback. Source volume and
    /// pitch use the effective values, which include the channel factor once Init has set a
    /// channel.
    /// </summary>
    public void Load(AudioClip pClip, bool pLoop, float pVolume = 1, float pPitch = 1, float pPan = 0, byte pWeight = 0, AudioPlayerEvent[] pEvents = null)
    {   
        weight = pWeight;
        _volume = pVolume;
        _pitch = pPitch;

        _audio.clip = pClip;
        _audio.loop = pLoop;
        _audio.volume = volume;
        _audio.pitch = pitch;
        _audio.panStereo = pPan;

        events = pEvents;
    }

    /// <summary>
    /// Stops the tween, resets its ratio and rewinds before scheduling playback at the given DSP
    /// clock time. Clip and settings must already be loaded.
    /// </summary>
    public void PlayScheduled(double pDSPTime)
    {
        volumeTransform.Stop();
        volumeTransform.ratio = 0;

        if (_audio.isPlaying)
        {
            _audio.Stop();
        }

        _audio.time = 0;
        _audio.PlayScheduled(pDSPTime);
        playing = true;

        _time = 0;
    }

    /// <summary>
    /// Restarts the loaded clip from pTime with fresh effective volume and pitch, keeping the
    /// current events.
    /// </summary>
    public void Play(float pTime = 0)
    {
        volumeTransform.Stop();
        volumeTransform.ratio = 0;

        if (_audio.isPlaying)
        {
            _audio.Stop();
        }

        _audio.time = pTime;
        _audio.volume = volume;
        _audio.pitch = pitch;

        GetComponent<AudioSource>().Play();
        playing = true;

        _time = pTime;
    }

    public virtual void Play(AudioPlayerClip pClip, AudioPlayerEvent[] pEvents)
    {
        Play(pClip.clip, pClip.loop, pClip.volume.Random(), pClip.pitch.Random(), pClip.pan.Random(), pClip.weight, pEvents);
    }

    public void Play(AudioClip pClip)
    {
        Play(pClip, false, 1, 1, 0, 0, null);
    }

    /// <summary>
    /// Full replay path: stops the tween and source, loads the new clip and settings, then starts
    /// immediately. With pScheduled above 0 it starts at that DSP time instead.
    /// </summary>
    public virtual void Play(AudioClip pClip, bool pLoop, float pVolume, float pPitch, float pPan, byte pWeight, AudioPlayerEvent[] pEvents, float pScheduled = 0)
    {
        volumeTransform.Stop();
        volumeTransform.ratio = 0;

        GetComponent<AudioSource>().Stop();

        Load(pClip, pLoop, pVolume, pPitch, pPan, pWeight, pEvents);

        _audio.time = 0;

        if (pScheduled > 0)
        {
            _audio.PlayScheduled(pScheduled);
        }
        else
        {
            _audio.Play();
        }

        playing = true;
        _time = 0;
    }

    public void Stop()
    {
        _audio.Stop();
        volumeTransform.Stop();
        playing = false;
    }

    private void Completed()
    {
        playing = false;
    }

    public void RefreshVolume()
    {
        // A positive effective volume unmutes the source; zero leaves the mute flag as it is.
        if (volume > 0)
        {
            _audio.mute = false;
        }

        if (playing)
        {
            // If the player should be playing but its source stopped, the source is restarted
            // before the new volume is applied.
            if (_audio.isPlaying == false)
            {
                _audio.Play();
            }

            _audio.volume = volume;
        }
    }

    public void RefreshPitch()
    {
        if (playing)
        {
            _audio.pitch = pitch;
        }
    }

    /// <summary>
    /// Swaps in the new callback and resets the tween before playing it. Event_Faded is removed
    /// before Clear and added back after Play, so it is subscribed only once.
    /// </summary>
    public void Fade(float pTime, Range pRange, System.Action<AudioPlayer> pCompleted = null)
    {
        __faded = pCompleted;
        volumeTransform.__completed -= Event_Faded;
        volumeTransform.Clear();
        volumeTransform.Play(pRange, pTime);
        volumeTransform.__completed += Event_Faded;
    }

    public void Resume()
    {
        // The position is set after Play, so playback continues from the stored time.
        _audio.Play();
        playing = true;
        _audio.time = time;
    }

    public void Unbind()
    {
        Stop();

        boundBy = null;
    }

    /// <summary>
    /// Restarts from the beginning when the player is flagged as playing but its source is not.
    /// </summary>
    public void ResetResume()
    {
        if (playing && _audio != null)
        {
            if (_audio.isPlaying == false)
            {
                Play(0);
            }
        }
    }

    public void Events_Add(AudioPlayerEvent pEvent)
    {
        // Copies into a new array, so an array passed in through Load is not changed.
        List<AudioPlayerEvent> oEvents = events != null ? new List<AudioPlayerEvent>(events) : new List<AudioPlayerEvent>();

        oEvents.Add(pEvent);

        events = oEvents.ToArray();
    }

    public void Events_Clear()
    {
        Events_ClearPlayerEvents();

        __faded = null;
        volumeTransform.Clear();
    }

    public void Events_ClearPlayerEvents()
    {
        // Entries are nulled in the array itself, which Load stored by reference, so whoever
        // passed that array sees the nulls too.
        if (events != null)
        {
            for (int i = 0; i < events.Length; i++)
            {
                events[i].__action = null;
                events[i] = null;
            }

            events = null;
        }
    }

    private void Event_Faded()
    {
        // Unsubscribes first, so the callback fires once per Fade.
        volumeTransform.__completed -= Event_Faded;

        if (__faded != null)
        {
            System.Action<AudioPlayer> oAction = __faded;
            __faded = null;

            oAction(this);

            oAction = null;
        }
    }
}
