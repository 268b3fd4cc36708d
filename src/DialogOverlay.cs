/*
 * Shows and hides the shared overlay for DialogManager with a four-state machine. Open and Close
 * ignore requests that match the current direction, play the named legacy Animation clip and
 * sample it at once, and finish synchronously when no clip plays. A clip that does play leaves the
 * state at Opening or Closing until OnOpened or OnClosed is called. DialogManager reads and writes
 * state to decide when to open or close.
 */
using UnityEngine;

/// <summary>
/// DialogOverlay
/// </summary>
public class DialogOverlay : MonoBehaviour
{
    /// <summary>
    /// Defines
    /// </summary>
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
    public string animationOpen;
    public string animationClose;
    [HideInInspector]
    public State state = State.Closed;
    /// <summary>
    /// False makes Hide wait 0.1 seconds before deactivating, and only if the state is still Closed
    /// by then.
    /// </summary>
    public bool destroyImmediate = true;

	/// <summary>
    /// References
    /// </summary>
    DialogManager manager;

    /// <summary>
    /// Awake
    /// </summary>
    protected virtual void Awake()
	{
		state = State.Closed;
	}
	
	/// <summary>
    /// Methods
    /// </summary>
	public virtual void Init(DialogManager pManager)
	{
		manager = pManager;
	}
	
	public virtual void Open()
	{
        bool playing = true;

        if (state != State.Opening && state != State.Open)
        {
            if (GetComponent<Animation>() != null)
            {
                // Stopping first cuts off a close clip that is still running, so the open clip
                // starts from its beginning.
                GetComponent<Animation>().Stop();
            }

            this.state = State.Opening;

            Show();

            if (GetComponent<Animation>() != null)
            {
                playing = GetComponent<Animation>().Play(animationOpen);

                // Sampling applies the first frame immediately, so the overlay does not show one
                // frame in its old pose after activation.
                GetComponent<Animation>().Sample();
            }
            else
            {
                playing = false;
            }

            // With no Animation component, or when Play fails, the overlay goes straight to Open.
            if (!playing)
            {
                OnOpened();
            }
        }
	}
	
	public virtual void Close()
	{
        bool playing = true;

        // Unlike Open, the object stays active while closing so the close clip can play.
        if (state != State.Closed && state != State.Closing)
        {
            this.state = State.Closing;

            if (GetComponent<Animation>() != null)
            {
                playing = GetComponent<Animation>().Play(animationClose);

                GetComponent<Animation>().Sample();
            }
            else
            {
                playing = false;
            }

            if (!playing)
            {
                OnClosed();
            }
        }
	}
	
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}
	
	public virtual void Hide()
	{
        if (this.destroyImmediate)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // The state check lets an Open that happens during the wait keep the overlay visible.
            Global.instance.Wait(0.1f, delegate()
            {
                if (state == State.Closed) gameObject.SetActive(false);
            });
        }
	}
	
	public virtual void OnOpened()
	{
        state = State.Open;
	}
	
	/// <summary>
	/// Reaching Closed always hides the object, either at once or after the delay in Hide.
	/// </summary>
	public virtual void OnClosed()
	{
        state = State.Closed;
		Hide();
	}
}
