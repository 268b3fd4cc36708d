/*
 * Relays collider contacts for a fish. In the Standard state, tracer contact tags an ordinary fish
 * or starts the meglamouth minigame. In MiniGame it slashes the meglamouth. An ordinary fish is
 * killed on its second exit from a Destroyer trigger.
 */
using UnityEngine;

public class UnderwaterFishHelper : MonoBehaviour
{
	public UnderwaterFish fishController;
	private bool markToDestroy;
	private UnderwaterFish_Meglamouth fishMeglaMouth;
	public UnderwaterFishHelper(){}
	
	void OnTriggerEnter(Collider other)
	{
		// check to see if the fish has been tagged
		if(other.tag == "Tracer")
		{
			if(fishController.type != UnderwaterFish.Type.Meglamouth && PlayGlobal.underwaterGameManager.underWaterGameState == UnderwaterGameManager.UnderWaterGameState.Standard)
			{
				fishController.Tagged(true);
			}
			else if(fishController.type == UnderwaterFish.Type.Meglamouth && PlayGlobal.underwaterGameManager.underWaterGameState == UnderwaterGameManager.UnderWaterGameState.Standard)
			{
				fishMeglaMouth = fishController as UnderwaterFish_Meglamouth;
				
				// Any fish tagged so far is caught before the meglamouth minigame starts.
				PlayGlobal.underwaterGameManager.obstacleManager.CatchTaggedFish();
				
				fishMeglaMouth.StartMinigame();
			}

			// This is a separate if, not an else. If StartMinigame switched the state to MiniGame,
			// the same contact also lands the first slash. fishMeglaMouth is only assigned in the
			// Standard branch above, so slashing depends on an earlier contact having set it.
			if(fishController.type == UnderwaterFish.Type.Meglamouth && PlayGlobal.underwaterGameManager.underWaterGameState == UnderwaterGameManager.UnderWaterGameState.MiniGame)
			{
				fishMeglaMouth.Slash();
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Destroyer" && fishController.type != UnderwaterFish.Type.Meglamouth)
		{
			// The first exit only marks the fish; the second destroys it. SetDestroyMark can
			// preset or clear this mark.
			if(markToDestroy)
			{
				fishController.KillAndUpdateTagged();
			}
			else
			{
				markToDestroy = true;
			}
			
		}
		
	}
	
	public void SetDestroyMark(bool pMarked)
	{
		markToDestroy = pMarked;
	}
}
