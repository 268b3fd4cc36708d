/*
 * Adds a close button to the dialog. Opening registers a touch on buttonClose's collider with
 * InputManager, a touch asks the manager to close this dialog, and closing removes that
 * registration.
 */
using UnityEngine;

/// <summary>
/// DialogAlert
/// </summary>
public class DialogAlert : Dialog
{
	/// <summary>
    /// Variables
    /// </summary>
	public GameObject buttonClose;
	
	/// <summary>
	/// References
	/// </summary>
	InputColliderTouch touchClose;
	
	/// <summary>
    /// Methods
    /// </summary>
	public override void Open()
	{
		base.Open();
		
		// Touches
		Input_Set();
	}
	
	public override void Close()
	{
		base.Close();
		
		// Touches
		Input_Clear();
	}
	
	public void Input_Set()
	{
		// A 3D Collider is passed only when no Collider2D exists, otherwise the Collider2D is
		// passed, so exactly one of the two arguments is non-null. The camera is found up the
		// hierarchy from this dialog.
		touchClose = InputManager.Collider_Add
		(buttonClose.GetComponent<Collider2D>() == null ? buttonClose.GetComponent<Collider>() : null,
		buttonClose.GetComponent<Collider2D>() != null ? buttonClose.GetComponent<Collider2D>() : null,
		UnityHelper.FindCameraUpTree(gameObject),
		Input_Close);
	}
	
	void Input_Clear()
	{
		InputManager.Collider_Remove(touchClose);
	}
	
	void Input_Close()
	{
		// Closing goes through the manager, which closes the dialog only while it is still in its
		// stack.
		manager.Close(this);
	}
}
