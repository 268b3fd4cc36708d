/*
 * Streams an audio clip from a path or URL and hands it to an AudioPlayer. Play starts the WWW
 * request and enters the waiting state, then Update polls each frame until a clip is available. It
 * plays that clip once and moves to Playing.
 */
using UnityEngine;

public class AudioStreamer : MonoBehaviour
{
    private enum State
    {
        Idle, WaitingForClip, Playing
    }

    private WWW www;
    private State state;
    private AudioClip clip;
    private AudioPlayer player;
    private AudioType type;

    //-----------------------
    // MonoBehaviour
    //-----------------------
    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void Update()
    {
        if (state == State.WaitingForClip)
        {
            //get the audioclip out of the web stream
            clip = www.GetAudioClip(false, true, type);
            // The clip is requested as a streamed 2D clip; switching to Playing stops further
            // polling.
            if (clip != null)
            {
                player.Play(clip);
                state = State.Playing;
            }
        }
    }

    public void Play(string pPath, AudioType pType, AudioPlayer pPlayer)
    {
        type = pType;
        player = pPlayer;
        state = State.WaitingForClip;
        www = new WWW(pPath);
    }
}
