/*
 * Holds one camera's touch entries, each a registered collider with its press, release and cancel
 * callbacks. Priority is taken from the camera's depth, and Compare orders stacks with higher
 * priority first. After every add, remove or flush, count is set to colliders.Count.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputColliderTouchStack
{
//	-----------------------
	public		bool						active;
	public		float						priority;
	public		Camera						camera;
	public		int							count;
	public		List<InputColliderTouch>	colliders 	= new List<InputColliderTouch>();
	public		InputManager.InputScope		scope		= InputManager.InputScope.Scene;
//  -----------------------
	public InputColliderTouchStack(Camera pCamera)
	{
		colliders = new List<InputColliderTouch>();
		camera = pCamera;
		priority = pCamera.depth;
		active = true;
	}
//	-----------------------
	public InputColliderTouch Add(Collider pCollider, Collider2D pCollider2D, InputColliderTouch.InputColliderTouchCallback pPressed, InputColliderTouch.InputColliderTouchCallback pReleased, InputColliderTouch.InputColliderTouchCallback pCanceled)
	{
		InputColliderTouch oNew = null;
		
		// Find Existing.
		oNew = pCollider2D == null ? Find(pCollider) : Find(pCollider2D);
		
		// Create New.
		if(oNew == null)
		{
			oNew = pCollider2D == null ? new InputColliderTouch(pCollider) : new InputColliderTouch(pCollider2D);
			colliders.Add(oNew);
			count = colliders.Count;
		}
		
		// Link Callbacks.
		if(pPressed != null) {oNew.__pressed		-= pPressed; oNew.__pressed 	+= pPressed;}
		if(pReleased != null) {oNew.__released	-= pReleased; oNew.__released 	+= pReleased;}
		if(pCanceled != null) {oNew.__canceled	-= pCanceled; oNew.__canceled 	+= pCanceled;}
		
		return oNew;
	}
//	-----------------------	
	public void Remove(InputColliderTouch oItem)
	{
		if(colliders.Contains(oItem)) colliders.Remove(oItem);
		count = colliders.Count;
	}
//	-----------------------	
	public void Remove(Collider pCollider)
	{
		InputColliderTouch exTouch = Find(pCollider);
		if(exTouch != null)	colliders.Remove(exTouch);
		count = colliders.Count;
	}
//	-----------------------	
	public InputColliderTouch Find(Collider pCollider)
	{
		return colliders.Find(delegate(InputColliderTouch oFind) {return oFind.collider == pCollider;});
	}
//	-----------------------	
	public InputColliderTouch Find(Collider2D pCollider)
	{
		return colliders.Find(delegate(InputColliderTouch oFind) {return oFind.collider2D == pCollider;});
	}
//	-----------------------	
	public void Flush()
	{
		// Each entry is disposed, not just dropped, before the list is emptied.
		for(int i = 0; i < colliders.Count; i++)
		{
			colliders[i].Dispose();
			colliders[i] = null;
		}
		
		colliders.Clear();
		count = colliders.Count;
	}
//	-----------------------
	public void Dispose()
	{
		Flush();
		camera = null;
		// With the list null, Add, Find and Remove can no longer be used on this stack.
		colliders = null;
	}
//  -----------------------	
	public static int Compare(InputColliderTouchStack pA, InputColliderTouchStack pB)
	{
		// Return > 0 if pA < pB.
		if(pA.priority > pB.priority) return -1;
		// Depths 2 and 1 give -1, so a sort with this comparison puts the depth-2 stack first.
		if(pA.priority < pB.priority) return 1;
		return 0;
	}
}
