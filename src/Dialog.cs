/*
 * Implements the dialog that DialogManager instantiates, stacks and closes, together with
 * serializable holders for its per-phase inspector events and its clip names. Open and Close each
 * pick one way to animate: a Tweener found by clip name first, then a legacy Animation clip, and
 * otherwise none. When the chosen way ends, or at once when nothing plays, Opened or Closed runs.
 * Closed tells the manager through OnClosed, which takes the dialog off the stack, and then
 * destroys the GameObject through Dispose. Populate must run before Open so that Opened and Closed
 * have a manager to call.
 */
using UnityEngine;
using System;

/// <summary>
/// Classes
/// </summary>

[Serializable]
public class DialogEvents
{
    /// <summary>
    /// Inspector-configured events: open and close fire when a transition starts, opened and closed
    /// fire when it has finished.
    /// </summary>
    public EventObjectData open;
    public EventObjectData opened;
    public EventObjectData close;
    public EventObjectData closed;
}

/// <summary>
/// Each string serves both as a Tweener name looked up on the dialog and as a legacy Animation clip
/// name; the constants only supply defaults that the inspector may override.
/// </summary>
[Serializable]
public class DialogAnimations
{
    const string OPEN = "In";
    const string CLOSE = "Out";
    const string ACTIVATE = "Activate";
    const string DEACTIVATE = "Deactivate";

    public string open = OPEN;
    public string close = CLOSE;
    public string activate = ACTIVATE;
    public string deactivate = DEACTIVATE;
}

/// <summary>
/// Dialog
/// </summary>
public class Dialog : MonoBehaviour
{
    public enum State
    {
        Closed,
        Opening,
        Open,
        Closing
    }

    /// <summary>
    /// Variables
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// Read by DialogManager.Blocker_Refresh; the topmost dialog with this set decides where the
    /// shared blocker sits.
    /// </summary>
    public bool blocker = true;
    /// <summary>
    /// Read by DialogManager.Overlay_Refresh; the shared overlay opens while any stacked dialog has
    /// this set and closes when none has.
    /// </summary>
    public bool overlay = true;
    /// <summary>
    /// DialogManager.RefreshPause pauses Global.scene while any stacked dialog has this set and
    /// resumes it when none has.
    /// </summary>
    public bool pause = true;
    /// <summary>
    /// When true and the manager's layer is 0 or more, DialogManager.Set moves the whole dialog
    /// hierarchy onto that layer.
    /// </summary>
    public bool setLayerRecursively = true;
    /// <summary>
    /// DialogManager.Arrange subtracts depth.from before placing the dialog and depth.distance
    /// after it, so these values size the dialog's slot along z.
    /// </summary>
    public Range depth;
    public DialogAnimations animations;
    public DialogEvents events;

    /// <summary>
    /// False makes Dispose wait 0.1 seconds before destroying, for example so a last frame can
    /// still show.
    /// </summary>
    public bool destroyImmediate = true;

    protected bool active = true;

    /// <summary>
    /// Both events are one-shot: Opened and Closed invoke them and then set them to null, so a
    /// subscriber runs at most once per subscription.
    /// </summary>
    public event Action __closed;
    public event Action __opened;

    /// <summary>
    /// Set through SetCallback and invoked with true by Opened; it is not cleared, so it runs on
    /// every Opened.
    /// </summary>
    private Action<bool> __callback;

    /// <summary>
    /// References
    /// </summary>
    protected DialogManager manager;
    /// <summary>
    /// Set by DialogManager.Open when the prefab came from Resources.Load, so OnDestroy knows to
    /// release unused assets.
    /// </summary>
    [HideInInspector]
    public bool resourceAsset = false;

    /// <summary>
    /// Methods
    /// </summary>
    public virtual void Populate(DialogManager pManager)
    {
        // DialogManager.Set calls this before the dialog's Open, which lets Opened and Closed
        // reach manager.OnOpened and manager.OnClosed.
        manager = pManager;
    }

    /// <summary>
    /// Awake
    /// </summary>
    protected virtual void Awake()
    {
        // Events
        Events_Set();

        // Initial
        if (GetComponent<Animation>() == null)
        {
            Debug.LogWarning("Dialog : Dialog system does not appear to have the needed animation items (" + this.name + ")");
        }
        else
        {
            // When there is no Tweener, sampling the open clip at time 0 puts the dialog in its
            // first open pose before Open is called, so it does not flash in its authored layout.
            if (animations.open != null && animations.open.Length > 0)
            {
                UnityHelper.Animation_SampleAt(0f, animations.open, GetComponent<Animation>());
            }
        }
    }

    /// <summary>
    /// Only resource-loaded dialogs trigger Resources.UnloadUnusedAssets, which lets the prefab
    /// loaded by DialogManager.Open be released once this instance is gone.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (resourceAsset)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Called from Closed as the last step of closing; it clears subclass event hooks and then
    /// destroys the GameObject.
    /// </summary>
    public virtual void Dispose()
    {
        Events_Clear();

        if (this.destroyImmediate)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            Global.instance.Wait(0.1f, delegate() {
                // The Unity object test skips the Destroy if the object was already destroyed
                // during the 0.1 second wait.
                if (this)
                {
                    GameObject.Destroy(gameObject);
                }
            });

        }
    }

    /// <summary>
    /// Visibility
    /// </summary>
    public virtual void Open()
    {
        // Activating the GameObject first is needed because an inactive object cannot play its
        // Tweener or Animation.
        Show();

        events.open.Call();

        // A Tweener named like the open clip wins over the Animation component; its completion
        // calls Event_Opened, so Opened runs when the tween ends rather than here.
        Tweener t = TweenHelper.FindFromName(this.gameObject, animations.open);
        if (t != null)
        {
            t.__completed += Event_Opened;
            t.Play();
        }
        else if (GetComponent<Animation>() != null)
        {
            if (animations.open != null && animations.open.Length > 0)
            {
                bool playing = GetComponent<Animation>().Play(animations.open);

                // Sample applies the clip's first frame immediately, so the dialog shows the start
                // pose on this frame instead of its authored pose.
                GetComponent<Animation>().Sample();

                // Play returns false when the clip cannot be played, for example when it is
                // missing. Opened then runs at once so the open still finishes; when the clip does
                // play, Opened is not called here.
                if (!playing)
                {
                    Opened();
                }
            }
            else
            {
                Opened();
            }
        }
        else if (GetComponent<Animation>() == null && t == null)
        {
            // With neither a Tweener nor an Animation component the open finishes synchronously
            // inside this call.
            Opened();
        }
    }

    public virtual void Close()
    {
        // The Unity object test makes Close do nothing on a dialog whose object has already been
        // destroyed.
        if (this)
        {
            events.close.Call();

            Tweener t = TweenHelper.FindFromName(this.gameObject, animations.close);
            if (t != null)
            {
                t.__completed += Event_Closed;
                t.Play();
            }

            if (t == null)
            {
                // The Or chain short-circuits: no Animation component, an empty close name or a
                // failed Play each make Closed run synchronously, which removes the dialog from
                // the manager and disposes it.
                if (GetComponent<Animation>() == null || animations.close.Length == 0 || !GetComponent<Animation>().Play(animations.close))
                {
                    Closed();
                }
            }

            // This runs right after the close starts, before an animated close has finished.
            Events_Clear();
        }
    }

    public virtual void Activate()
    {
        // Called from the manager's active setter when the dialog becomes topmost; a Tweener takes
        // priority, then a named Animation clip, and with neither nothing happens. Deactivate
        // follows the same order.
        Tweener t = TweenHelper.FindFromName(this.gameObject, animations.activate);
        if (t != null)
        {
            t.Play();
        }
        else if (GetComponent<Animation>() != null && animations.activate != null && animations.activate.Length > 0)
        {
            GetComponent<Animation>().Play(animations.activate);
        }
    }

    public virtual void Deactivate()
    {
        Tweener t = TweenHelper.FindFromName(this.gameObject, animations.deactivate);
        if (t != null)
        {
            t.Play();
        }
        else if (GetComponent<Animation>() != null && animations.deactivate != null && animations.deactivate.Length > 0)
        {
            GetComponent<Animation>().Play(animations.deactivate);
        }
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    protected virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void SetCallback(Action<bool> pCallback)
    {
        __callback = pCallback;
    }

    /// <summary>
    /// Events
    /// </summary>
    [HideInInspector]
    public virtual void Opened()
    {
        // Reached from Open directly, or from Event_Opened when a Tweener finishes. The manager is
        // notified first, then the inspector event, the one-shot __opened and the stored callback.
        manager.OnOpened(this);

        events.opened.Call();

        if (__opened != null)
        {
            __opened();
            // Clearing after the call makes the subscription one-shot; a reopened dialog needs new
            // subscribers.
            __opened = null;
        }

        if (__callback != null)
        {
            __callback(true);
        }
    }

    [HideInInspector]
    public virtual void Closed()
    {
        // manager.OnClosed removes this dialog from the stack and refreshes the rest before the
        // object is destroyed, so the other dialogs are rearranged even when Dispose waits.
        manager.OnClosed(this);

        events.closed.Call();

        if (__closed != null)
        {
            __closed();
            __closed = null;
        }

        // Dispose destroys the GameObject, so no code on this instance should run after Closed.
        Dispose();
    }

    /// <summary>
    /// Empty hooks for subclasses: Events_Set runs in Awake, and Events_Clear runs in Close and in
    /// Dispose.
    /// </summary>
    protected virtual void Events_Set()
    {

    }

    protected virtual void Events_Clear()
    {

    }

    /// <summary>
    /// Subscribed to a Tweener's __completed in Open and Close; both are public virtual so other
    /// completion sources and subclasses can reach Opened and Closed.
    /// </summary>
    public virtual void Event_Opened()
    {
        Opened();
    }

    public virtual void Event_Closed()
    {
        Closed();
    }
}
