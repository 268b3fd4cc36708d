/*
 * Base class for underwater obstacles, carrying the Type enum that subclasses set.
 */
using UnityEngine;

public class UnderwaterObstacle : MonoBehaviour
{
	public enum Type
	{
		Fish,
		Fish_Electra,
		AirBubble
	}
	
	public UnderwaterObstacle(){} 
	
	void Awake() {}
	
	void OnDestroy() {}
}
