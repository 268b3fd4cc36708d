/*
 * Closes the manager's topmost dialog a set number of seconds after this dialog has finished
 * opening. Open clears the timer flag, Opened starts it, and Update adds frame time until delay is
 * reached. With delay 2 at 60 frames per second, the close happens after about 120 frames. Stop
 * cancels a pending close.
 */
using UnityEngine;

/// <summary>
/// DialogTimed
/// </summary>
public class DialogTimed : Dialog {

	/// <summary>
    /// Variables
    /// </summary>
	public float delay;
	
	protected bool waiting;
    protected float time;
	
	/// <summary>
    /// Methods
    /// </summary>
    public override void Open()
	{
		// Clearing here keeps the timer off while the open animation plays; it starts only in
		// Opened.
		waiting = false;
		
		base.Open();
	}
	
	public override void Opened()
	{
		base.Opened();
		
		time = 0f;
		waiting = true;
	}
	
	public virtual void Update()
	{
		if (waiting)
		{
			time += Time.deltaTime;
			if (time >= delay)
			{
				time = 0f;
				waiting = false;
				
				// manager.Close() targets the last dialog in the stack, which is this one only
				// while nothing has been opened above it.
				manager.Close();
			}
		}
	}
	
	public virtual void Stop()
	{
		time = 0f;
		waiting = false;
	}
}
