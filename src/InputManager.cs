/*
 * Central input dispatcher, polled through Process once per frame. Colliders are grouped into one
 * stack per camera. A press goes to the nearest hit collider in the first stack, in sorted order,
 * that has any hit. The release goes to the records holding that finger ID: as a release if the
 * pointer is still over the collider, otherwise as a cancel. Keys are tracked per KeyCode with
 * press and release callbacks. Flush disposes the stacks and keys of one scope.
 */
using System.Collections.Generic;
using UnityEngine;

public static class InputManager
{
	public enum InputScope
	{
		Global,
		Scene
	}

	/// <summary>
	/// Re-sorted by InputColliderTouchStack.Compare whenever a stack is added; Pointer_Down's
	/// stop-at-first-hit relies on this order for priority.
	/// </summary>
	private static List<InputColliderTouchStack> stacks = new List<InputColliderTouchStack>();
	private static Dictionary<KeyCode, InputKey> keys = new Dictionary<KeyCode, InputKey>();
	/// <summary>
	/// Last processed frame number; starting at -1 lets the first call run.
	/// </summary>
	private static int frame = -1;

	public static void Init()
	{
	}

	public static void Process()
	{
		// Several callers can call Process in one frame. Without this guard the same touches would
		// be pressed and released twice.
		if (frame == Time.frameCount) return;
		frame = Time.frameCount;

		// The mouse is read only when there are no touches, and it always uses ID 0. Touch phases
		// other than began, ended and canceled are ignored.
		if (Input.touchCount > 0)
		{
			foreach (Touch t in Input.touches)
			{
				if (t.phase == TouchPhase.Began) Pointer_Down(t.fingerId, t.position);
				else if (t.phase == TouchPhase.Ended) Pointer_Up(t.fingerId, t.position, false);
				else if (t.phase == TouchPhase.Canceled) Pointer_Up(t.fingerId, t.position, true);
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0)) Pointer_Down(0, Input.mousePosition);
			if (Input.GetMouseButtonUp(0)) Pointer_Up(0, Input.mousePosition, false);
		}

		// Iterates a copy, so callbacks that add or remove keys don't break the enumeration.
		foreach (InputKey k in new List<InputKey>(keys.Values))
		{
			if (Input.GetKeyDown(k.key)) k.Pressed();
			if (Input.GetKeyUp(k.key)) k.Released();
		}
	}

	private static void Pointer_Down(int pID, Vector3 pPosition)
	{
		// Copies of the stacks and collider lists let callbacks change them during the loop.
		foreach (InputColliderTouchStack s in stacks.ToArray())
		{
			// Stacks whose camera is missing, disabled or inactive are skipped, so their colliders
			// can't be pressed.
			if (!s.active || s.colliders == null || s.camera == null || !s.camera.enabled || !s.camera.gameObject.activeInHierarchy) continue;

			InputColliderTouch nearest = null;
			float distance = float.MaxValue, d;
			foreach (InputColliderTouch t in s.colliders.ToArray())
			{
				// Records already down are skipped, so a second finger can't take a held collider.
				// Among the hits, the smallest distance wins.
				if (t.active && !t.down && Hit(s.camera, pPosition, t.collider, t.collider2D, out d) && d < distance)
				{
					nearest = t;
					distance = d;
				}
			}

			if (nearest != null)
			{
				nearest.Pressed(pID);
				// Stops at the first stack with a hit, so lower-priority stacks never receive this
				// press.
				return;
			}
		}
	}

	private static void Pointer_Up(int pID, Vector3 pPosition, bool pCanceled)
	{
		foreach (InputColliderTouchStack s in stacks.ToArray())
		{
			if (s.colliders == null) continue;

			foreach (InputColliderTouch t in s.colliders.ToArray())
			{
				// Up events reach every record with this finger ID in all stacks, even inactive
				// ones, so a press that began is still ended after the record or its stack was
				// deactivated.
				if (t.down && t.id == pID)
				{
					// The result is a release only if the touch wasn't canceled and the pointer
					// still hits the collider. Sliding off before lifting gives a cancel.
					if (!pCanceled && s.camera != null && Collider_In(s.camera, pPosition, t.collider, t.collider2D)) t.Released();
					else t.Canceled();
				}
			}
		}
	}

	/// <summary>
	/// 3D colliders are tested with a ray from the camera and report the hit distance. 2D colliders
	/// test the world point under the pointer and report the z gap between collider and camera, so
	/// the nearer object wins. A record with neither collider never hits.
	/// </summary>
	private static bool Hit(Camera pCamera, Vector3 pPosition, Collider pCollider, Collider2D pCollider2D, out float pDistance)
	{
		pDistance = 0f;
		if (pCollider != null)
		{
			RaycastHit hit;
			if (!pCollider.enabled || !pCollider.gameObject.activeInHierarchy || !pCollider.Raycast(pCamera.ScreenPointToRay(pPosition), out hit, float.MaxValue)) return false;
			pDistance = hit.distance;
			return true;
		}
		if (pCollider2D != null)
		{
			pPosition.z = 0f;
			// OverlapPoint takes a Vector2, so only x and y of the converted point matter.
			if (!pCollider2D.enabled || !pCollider2D.gameObject.activeInHierarchy || !pCollider2D.OverlapPoint(pCamera.ScreenToWorldPoint(pPosition))) return false;
			pDistance = Mathf.Abs(pCollider2D.transform.position.z - pCamera.transform.position.z);
			return true;
		}
		return false;
	}

	public static InputColliderTouch Collider_Add(Collider pCollider, Collider2D pCollider2D, Camera pCamera, InputColliderTouch.InputColliderTouchCallback pPressed, InputColliderTouch.InputColliderTouchCallback pReleased = null, InputColliderTouch.InputColliderTouchCallback pCanceled = null)
	{
		// A null camera maps to Camera.main, so such colliders share the main camera's stack.
		if (pCamera == null) pCamera = Camera.main;

		// One stack per camera; a stack is created on first use and the list is then re-sorted.
		InputColliderTouchStack stack = stacks.Find(oFind => oFind.camera == pCamera);
		if (stack == null)
		{
			stack = new InputColliderTouchStack(pCamera);
			stacks.Add(stack);
			stacks.Sort(InputColliderTouchStack.Compare);
		}
		return stack.Add(pCollider, pCollider2D, pPressed, pReleased, pCanceled);
	}

	public static void Collider_Remove(InputColliderTouch pTouch)
	{
		// Removes the record from every stack, since the caller doesn't track which stack holds
		// it.
		if (pTouch == null) return;

		for (int i = 0; i < stacks.Count; i++)
		{
			stacks[i].Remove(pTouch);
		}
	}

	/// <summary>
	/// Maps a finger ID to its current touch index, or -1 if that finger is gone. With no touches
	/// it returns 0, matching the mouse as pointer 0.
	/// </summary>
	public static int Collider_IndexFromID(int pID)
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).fingerId == pID) return i;
		}
		return Input.touchCount == 0 ? 0 : -1;
	}

	public static bool Collider_In(Camera pCamera, Vector3 pPosition, Collider pCollider, Collider2D pCollider2D)
	{
		float d;
		return Hit(pCamera, pPosition, pCollider, pCollider2D, out d);
	}

	public static void Keys_Add(KeyCode pKey, InputKey.InputKeyCallback pPressed, InputKey.InputKeyCallback pReleased)
	{
		InputKey k;
		if (!keys.TryGetValue(pKey, out k))
		{
			k = new InputKey(pKey);
			keys.Add(pKey, k);
		}
		// Removing before adding stops a handler from being subscribed twice when Keys_Add is
		// repeated. Null handlers add nothing.
		k.__pressed -= pPressed;
		k.__pressed += pPressed;
		k.__released -= pReleased;
		k.__released += pReleased;
	}

	public static void Keys_Remove(KeyCode pKey, InputKey.InputKeyCallback pPressed, InputKey.InputKeyCallback pReleased)
	{
		InputKey k;
		if (keys.TryGetValue(pKey, out k))
		{
			k.__pressed -= pPressed;
			k.__released -= pReleased;
		}
	}

	public static void Flush(InputScope pScope)
	{
		// FindAll returns a new list, so removing from stacks inside this loop is allowed.
		foreach (InputColliderTouchStack s in stacks.FindAll(oFind => oFind.scope == pScope))
		{
			s.Dispose();
			stacks.Remove(s);
		}
		// Iterates a copy of the values, since matching keys are removed from the dictionary
		// inside the loop.
		foreach (InputKey k in new List<InputKey>(keys.Values))
		{
			if (k.scope == pScope)
			{
				k.Dispose();
				keys.Remove(k.key);
			}
		}
	}
}
