/*
 * An underwater obstacle that sets its own type to AirBubble on Awake.
 */
using UnityEngine;

public class UnderwaterAirBubble : UnderwaterObstacle
{
	
	public UnderwaterObstacle.Type type;
	
	public UnderwaterAirBubble(){}
	
	void Awake()
	{
		type = UnderwaterObstacle.Type.AirBubble;
	}
	
	void OnDestroy()
	{
	}
}
