/*
 * Keeps named lookups of the audio channels, clips and dropbags set in the inspector, and plays
 * clips through channels. Playback values not given by the caller are drawn fresh from each clip's
 * ranges. Awake builds the lookups and initialises each channel before Start subscribes to the
 * play-clip event and the audio configuration callback. A master fade scales every channel's
 * volume from saved base volumes, advanced frame by frame in Update. Sentence chains clips from a
 * dropbag using player events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Init indexes each inspector array by its name field into the matching dictionary below, so
    /// names must be unique within each array.
    /// </summary>
    public AudioChannel[] channels;
    public AudioPlayerClip[] clips;
    public AudioDropbag[] dropbags;
    /// <summary>
    /// Event_Play_Clip splits its string parameter on this separator. The part before it names the
    /// channel and the part after it names the clip.
    /// </summary>
    public string eventParamDelimeter;
    /// <summary>
    /// Name of the EventManager event this manager listens to for playback requests.
    /// </summary>
    public string eventNamePlayClip;

    protected Dictionary<string, AudioChannel> _channels = new Dictionary<string, AudioChannel>();
    protected Dictionary<string, AudioPlayerClip> _clips = new Dictionary<string, AudioPlayerClip>();
    protected Dictionary<string, AudioDropbag> _dropbags = new Dictionary<string, AudioDropbag>();

    /// <summary>
    /// Per-channel base volumes captured when a master fade starts, aligned by index with channels.
    /// Each frame a channel's volume is its base times the current fade value.
    /// </summary>
    private float[] fadeVolumes;
    private Range fadeRange;
    private float fadeTime;
    private float fadeTimeTotal;
    /// <summary>
    /// Set by Fade and cleared by Fade_Stop. Update advances the fade only while this is true.
    /// </summary>
    private bool fading;
    /// <summary>
    /// Callback for the current master fade. It is cleared before it runs.
    /// </summary>
    private System.Action __fadeCompleted;

    private AudioConfiguration audioConfiguration;

    //-----------------------
    // MonoBehaviour
    //-----------------------
    protected virtual void Awake()
    {
        Init();
    }

    protected virtual void Start()
    {
        Events_Set();
    }

    /// <summary>
    /// Disposes every channel and drops the lookup tables, then unsubscribes from both events so
    /// neither source calls back into a destroyed manager.
    /// </summary>
    protected virtual void OnDestroy()
    {
        for (int i = 0; i < channels.Length; i++)
        {
            channels[i].Dispose();
            channels[i] = null;
        }

        _channels.Clear();
        _channels = null;

        _clips.Clear();
        _clips = null;

        _dropbags.Clear();
        _dropbags = null;

        Events_Clear();
    }
    	
    protected virtual void Update()
    {
        if (fading)
        {
            Fade_Update();
        }
    }

    //-----------------------
    // Init
    //-----------------------
    private void Init()
    {
        audioConfiguration = AudioSettings.GetConfiguration();

        _channels = new Dictionary<string, AudioChannel>();

        // Dictionary.Add throws on a duplicate name, so two entries with one name stop Init
        // partway through the arrays.
        for (int i = 0; i < channels.Length; i++)
        {
            _channels.Add(channels[i].name, channels[i]);
            channels[i].Init();
        }

        _clips = new Dictionary<string, AudioPlayerClip>();

        for (int i = 0; i < clips.Length; i++)
        {
            _clips.Add(clips[i].name, clips[i]);
        }

        _dropbags = new Dictionary<string, AudioDropbag>();

        for (int i = 0; i < dropbags.Length; i++)
        {
            _dropbags.Add(dropbags[i].name, dropbags[i]);
            dropbags[i].Process();
        }
    }

    protected void Reset()
    {
        // Silences and pauses the listener, then reapplies the current audio configuration.
        // Players keep running under the pause because AudioPlayer sets ignoreListenerPause.
        AudioListener.volume = 0;
        AudioListener.pause = true;

        audioConfiguration = AudioSettings.GetConfiguration();
        AudioSettings.Reset(audioConfiguration);
    }

    protected void ResetRefresh()
    {
        // Reverses the volume and pause set by Reset, then calls ResetRefresh on each channel.
        AudioListener.volume = 1;
        AudioListener.pause = false;

        for (int i = 0; i < channels.Length; i++)
        {
            channels[i].ResetRefresh();
        }
    }

    //-----------------------
    // Commands
    //-----------------------
    public AudioChannel GetChannel(string pName)
    {
        // Unlike GetClip and GetDropbag, a missing name throws KeyNotFoundException here instead
        // of logging and returning null.
        return _channels[pName];
    }

    public AudioPlayerClip GetClip(string pName)
    {
        if (_clips.ContainsKey(pName))
        {
            return _clips[pName];
        }
        else
        {
            Debug.LogError("AUDIO CLIP NOT FOUND: " + pName);
            return null;
        }
    }

    public AudioPlayerClip AddClip(string pName, AudioClip pClip, bool pLoop)
    {
        // Builds a clip entry in code with default ranges (fixed volume 1, pitch 1, pan 0). Add
        // throws if the name is already registered.
        AudioPlayerClip clip = new AudioPlayerClip();
		clip.Default();
        clip.name = pName;
        clip.clip = pClip;
        clip.loop = pLoop;

        _clips.Add(pName, clip);

        return clip;
    }

    public void RemoveClip(string pName)
    {
        if (_clips.ContainsKey(pName))
        {
            _clips[pName] = null;
            _clips.Remove(pName);
        }
    }

    public AudioDropbag GetDropbag(string pName)
    {
        if (_dropbags.ContainsKey(pName))
        {
            return _dropbags[pName];
        }
        else
        {
            Debug.LogError("AUDIO DROPBAG NOT FOUND: " + pName);
            return null;
        }
    }

    /// <summary>
    /// Every PlayClip overload ends in AudioChannel.Play. They differ only in which values come
    /// from the clip entry, where Range.Random draws a new value per call, and which come from the
    /// caller.
    /// </summary>
    public AudioPlayer PlayClip(AudioPlayerClip pClip, AudioChannel pChannel)
    {
        return pChannel.Play(pClip.clip, pClip.loop, pClip.volume.Random(), pClip.pitch.Random(), pClip.pan.Random(), pClip.weight, pClip.events);
    }

    public AudioPlayer PlayClip(AudioPlayerClip pClip, AudioChannel pChannel, float pVolume)
    {
        return pChannel.Play(pClip.clip, pClip.loop, pVolume, pClip.pitch.Random(), pClip.pan.Random(), pClip.weight, pClip.events);
    }
	
	public AudioPlayer PlayClip(AudioPlayerClip pClip, AudioChannel pChannel, AudioPlayerEvent[] pEvents)
	{
		return pChannel.Play(pClip.clip, pClip.loop, pClip.volume.Random(), pClip.pitch.Random(), pClip.pan.Random(), pClip.weight, pEvents);
	}
	
	public AudioPlayer PlayClip(AudioPlayerClip pClip, AudioChannel pChannel, bool pLoop, float pVolume, float pPitch, float pPan, byte pWeight, AudioPlayerEvent[] pEvents)
	{
		return pChannel.Play(pClip.clip, pLoop, pVolume, pPitch, pPan, pWeight, pEvents);
	}

    /// <summary>
    /// The string overloads index the dictionaries directly, so an unknown clip or channel name
    /// throws instead of logging.
    /// </summary>
    public AudioPlayer PlayClip(string pClipName, string pChannelName, float pVolume, float pPitch)
    {
        AudioPlayerClip clip = _clips[pClipName];
        AudioChannel channel = _channels[pChannelName];

        return channel.Play(clip.clip, clip.loop, pVolume, pPitch, clip.pan.Random(), clip.weight, clip.events);
    }

    public AudioPlayer PlayClip(string pClipName, string pChannelName)
    {
        AudioPlayerClip clip = _clips[pClipName];
        AudioChannel channel = _channels[pChannelName];

        return channel.Play(clip.clip, clip.loop, clip.volume.Random(), clip.pitch.Random(), clip.pan.Random(), clip.weight, clip.events);
    }

    public AudioPlayer PlayClip(AudioClip pClip, AudioChannel pChannel, bool pLoop = false, float pVolume = 1, float pPitch = 1, float pPan = 0, byte pWeight = 1, AudioPlayerEvent[] pEvents = null)
    {
        return pChannel.Play(pClip, pLoop, pVolume, pPitch, pPan, pWeight, pEvents);
    }

    /// <summary>
    /// Sequential mix over pTime. pTo fades in during the first half, and only then does pFrom fade
    /// out during the second half and stop. Example: pTime 2 gives one second of fade-in, then one
    /// second of fade-out. If pFrom is null or no longer playing when the first half ends,
    /// pCompleted runs straight away.
    /// </summary>
    public void Mix(AudioPlayer pFrom, AudioPlayer pTo, float pTime, System.Action pCompleted)
    {
        // Stops any running tweens on both players so an earlier fade cannot fight this one.
        pTo.volumeTransform.Stop();
        pFrom.volumeTransform.Stop();

        // pTo.volume is read now, so the fade-in targets the player's current effective volume.
        pTo.Fade(pTime * 0.5f, new Range(0, pTo.volume), (AudioPlayer pdPlayer) =>
        {
            if (pFrom != null && pFrom.playing)
            {
                pFrom.Fade(pTime * 0.5f, new Range(pFrom.volume, 0), (AudioPlayer pddPlayer) =>
                {
                    pFrom.Stop();

                    if (pCompleted != null)
                    {
                        pCompleted();
                    }
                });
            }
            else
            {
                if (pCompleted != null)
                {
                    pCompleted();
                }
            }
        });	
    }

    /// <summary>
    /// Both fades run at once over the full pTime. pFrom stops when its fade ends, and pCompleted
    /// follows pTo's fade, not pFrom's.
    /// </summary>
    public void CrossFade(AudioPlayer pFrom, AudioPlayer pTo, float pTime, System.Action pCompleted = null)
    {
        pFrom.Fade(pTime, new Range(pFrom.volume, 0), (AudioPlayer pPlayer) =>
        {
            pFrom.Stop();
        });

        pTo.Fade(pTime, new Range(0, pTo.volume), (AudioPlayer pPlayer) =>
        {
            if (pCompleted != null)
            {
                pCompleted();
            }
        });
    }

    /// <summary>
    /// Master fade over all channels: each channel's volume becomes its base volume times
    /// fadeRange.Lerp of elapsed over total time. Returns the base volumes so a later Fade can pass
    /// them back and scale from the same bases, not from volumes already faded.
    /// </summary>
    public float[] Fade(float pTime, Range pRange, System.Action pCompleted, float[] pBaseVolumes = null)
    {
        // A fade still running is snapped to its end value before the new fade replaces its state.
        Fade_Stop();

        __fadeCompleted = pCompleted;

        fadeTime = 0;
        fadeTimeTotal = pTime;
        fadeRange = pRange;

        if (pBaseVolumes == null)
        {
            fadeVolumes = new float[channels.Length];

            for (int i = 0; i < channels.Length; i++)
            {
                fadeVolumes[i] = channels[i].volume;
            }
        }
        else
        {
            fadeVolumes = pBaseVolumes;
        }

        // Applies the start of the range at once, so channels jump to it before the first Update.
        Fade_Lerp(0);

        fading = true;

        return fadeVolumes;
    }

    private void Fade_Update()
    {
        fadeTime += Time.deltaTime;

        // Example: pTime 2 with 0.5 s elapsed gives ratio 0.25. Once elapsed time reaches the
        // total, the end value is applied exactly. With pTime 0 the first Update completes the
        // fade.
        if (fadeTime >= fadeTimeTotal)
        {
            Fade_Lerp(1);
            Fade_Completed();
        }
        else
        {
            Fade_Lerp(fadeTime / fadeTimeTotal);
        }
    }

    private void Fade_Lerp(float pRatio)
    {
        float theta = fadeRange.Lerp(pRatio);

        for (int i = 0; i < channels.Length; i++)
        {
            channels[i].volume = fadeVolumes[i] * theta;
        }
    }

    private void Fade_Completed()
    {
        Fade_Stop();

        if (__fadeCompleted != null)
        {
            // The callback is cleared before it runs, so it can start a new Fade without that
            // fade's callback being wiped.
            System.Action oAction = __fadeCompleted;
            __fadeCompleted = null;
            oAction();
            oAction = null;
        }
    }

    private void Fade_Stop()
    {
        if (fading)
        {
            Fade_Lerp(1);
        }

        fading = false;
    }

    /// <summary>
    /// Plays pCount clips drawn from the dropbag one after another. Each clip carries a player
    /// event at its length minus 0.1 s that starts the next clip, so clips overlap by a tenth of a
    /// second. xIndex starts at -1, and the first direct call with null raises it to 0. With pCount
    /// 3 that gives plays at indices 0, 1 and 2; pCount 0 or less plays nothing.
    /// </summary>
    public void Sentence(AudioDropbag pBag, int pCount, Range pVolume, Range pPitch, float pPan, AudioChannel pChannel)
    {
        int xIndex = -1;
        AudioPlayerClip oClip;
        // Declared before assignment so the delegate can refer to itself when scheduling the next
        // clip.
        System.Action<AudioPlayer> oEventAction = null;
        oEventAction = delegate(AudioPlayer oAudioPlayer)
        {
            xIndex++;

            if (xIndex < pCount)
            {
                oClip = pBag.Get();
                PlayClip(oClip, pChannel, false, pVolume.Random(), pPitch.Random(), pPan, 1, new AudioPlayerEvent[]
                {
                    new AudioPlayerEvent(oClip.clip.length - 0.1f, oEventAction)
                });
            }
        };

        oEventAction(null);
    }

    //-----------------------
    // Listeners / Events
    //-----------------------

    protected virtual void Events_Set()
    {
        EventManager.AddListener(eventNamePlayClip, Event_Play_Clip);
        AudioSettings.OnAudioConfigurationChanged += Event_SettingsChanged;
    }

    protected virtual void Events_Clear()
    {
        EventManager.RemoveListener(eventNamePlayClip, Event_Play_Clip);
        AudioSettings.OnAudioConfigurationChanged -= Event_SettingsChanged;
    }

    /// <summary>
    /// Example: with delimiter "|", the parameter "Music|Theme" plays clip Theme on channel Music.
    /// Empty pieces are dropped, so repeated delimiters do not shift the tokens.
    /// </summary>
    public virtual void Event_Play_Clip(object pParam)
    {
        string channel = null;
        string clip = null;

        string param = pParam as string;
        string[] tokens = param.Split(new string[] { eventParamDelimeter }, StringSplitOptions.RemoveEmptyEntries);

        if (tokens.Length > 0)
        {
            channel = tokens[0];
        }

        if (tokens.Length > 1)
        {
            clip = tokens[1];
        }

        // Argument order is clip then channel, the reverse of the token order.
        PlayClip(clip, channel);
    }

    /// <summary>
    /// Runs when Unity reports an audio configuration change, restoring the listener and refreshing
    /// channels through ResetRefresh.
    /// </summary>
    protected virtual void Event_SettingsChanged(bool pChanged)
    {
        Debug.Log("Audio Settings Changed: " +  pChanged);

        ResetRefresh();
    }
}
