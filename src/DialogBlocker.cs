/*
 * A shared input blocker that DialogManager moves behind the topmost blocking dialog. Show
 * activates it and registers its collider with InputManager using the manager's camera; Hide
 * removes that registration and deactivates it. Init must run before Show, because Show reads
 * manager.camera.
 */
using UnityEngine;

public class DialogBlocker : MonoBehaviour {
	/// <summary>
	/// Variables
	/// </summary>
	
	/// <summary>
	/// References
	/// </summary>
	DialogManager manager;
	protected InputColliderTouch touch;
	
	/// <summary>
	/// Destroy
	/// </summary>
	protected virtual void OnDestroy()
    {
        // Removing the registration on destroy means a blocker destroyed while shown leaves no
        // registration with InputManager.
        if (touch != null)
        {
            InputManager.Collider_Remove(touch);
            touch = null;
        }
    }
    
	/// <summary>
	/// Methods
	/// </summary>
	public virtual void Init(DialogManager pManager)
	{
		manager = pManager;
	}
	
	public virtual void Show()
	{
		gameObject.SetActive(true);
		
		// DialogManager.Blocker_Refresh calls Hide before every Show, so at most one registration
		// is held in touch at a time. The same empty handler is passed for all three callbacks.
		touch = InputManager.Collider_Add(GetComponent<Collider2D>() == null ? GetComponent<Collider>() : null, GetComponent<Collider2D>() != null ? GetComponent<Collider2D>() : null, manager.camera, Input_Touch, Input_Touch, Input_Touch);
	}
	
	public virtual void Hide()
	{
        // The null check makes Hide safe to call repeatedly, as Blocker_Init and every
        // Blocker_Refresh do.
        if (touch != null)
        {
            InputManager.Collider_Remove(touch);
            touch = null;
        }
        
		gameObject.SetActive(false);
	}
    
    /// <summary>
    /// Input
    /// </summary>
	void Input_Touch()
	{
		
	}
}
