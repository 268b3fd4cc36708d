/*
 * On Awake, destroys the active descendant objects, then deactivates its own game object.
 */
using UnityEngine;

public class Tracer : MonoBehaviour {
	
	public void Awake() {
		
		//Destroy all child objects.
		KillChildren();
		
		gameObject.SetActive(false);
	}
	
	protected void KillChildren() {
		
		Transform[] children = GetComponentsInChildren<Transform>();
		
		for(int i = 0; i < children.Length; i++ )
		{
			// Skips its own transform, which GetComponentsInChildren also returns.
			if (children[i] != transform) Destroy(children[i].gameObject);
		}
	}
	
}
