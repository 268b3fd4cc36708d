/*
 * Handles trigger contacts for a driller, but only while the level is playing and the player is
 * not invincible. A "Driller"-tagged contact clears the fish's jump credit and ends any tutorial.
 * Without a shield, it then removes this collider and reports a driller hit. With a shield, it
 * uses up the shield and ragdolls the fish. A "DestroyerAboweWater" contact removes the fish.
 */
using UnityEngine;

public class FishDrillerColliderHelper : MonoBehaviour
{
	public Fish fish;

	private void Start ()
	{

	}

	private void OnDestroy ()
	{

	}

	private void OnTriggerEnter (Collider other)
	{
		if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing && !PlayGlobal.debugManager.playerIsInvincible)
		{
			if (other.gameObject. tag == "Driller")
			{
				fish.jumped = false;
				if (fish.tutorial)
				{
					PlayGlobal.obstacleManager.FishTutorialComplete();
					fish.tutorial = false;
				}

				if (!GlobalReference.boosterManager.GetShieldActive())
				{
					fish.jumped = false;
					// Removing the collider stops the same contact from triggering again.
					Destroy(GetComponent<Collider>());
					
					
					PlayGlobal.obstacleManager.DrillerHit(fish);
				}
				else
				{
					GlobalReference.boosterManager.ShieldHit(); 
					// The int overload gives 0 to 249, so after adding 300 the sideways push is
					// 300 to 549.
					float xTemp = Random.Range(0, 250);
					xTemp += 300;
					float yTemp = Random.Range(0, 250);
					yTemp += 300;

					// The push points against the fish's facing sign. With localScale.x = 1 and
					// xTemp = 400, the force is (-400, -700, 0).
					fish.Ragdollify(new Vector3(-fish.transform.localScale.x * xTemp, -700, 0));
				}
			}
			else if (other.gameObject.tag == "DestroyerAboweWater")
			{
				PlayGlobal.obstacleManager.DestroyFish(fish);
			}
		}
	}
}
