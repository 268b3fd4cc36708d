/*
 * Resolves trigger contacts for a fish, but only while the level is playing and the player is not
 * invincible. On touching the character, it clears the fish's jump credit and ends any tutorial.
 * Without a shield, it removes this collider and applies an effect by fish type. With a shield,
 * every type but Bomber uses up the shield and ragdolls the fish. Two fish that meet above y -350
 * both ragdoll, and the above-water destroyer removes the fish.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class FishHelper : MonoBehaviour
{
	public Fish fish;

	private void OnTriggerEnter (Collider other)
	{
		if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing && !PlayGlobal.debugManager.playerIsInvincible)
		{
			if (other.gameObject. tag == "Character")
			{
				fish.jumped = false;
				if (fish.tutorial)
				{
					PlayGlobal.obstacleManager.FishTutorialComplete();
					fish.tutorial = false;
				}

				// Removing the collider before dispatching means each fish can affect the
				// character only once.
				if (!GlobalReference.boosterManager.GetShieldActive())
				{
					fish.jumped = false;
					Destroy(GetComponent<Collider>());

					// Bomber, Slimer and Driller contacts change nothing here. Any type not named
					// below falls through to FishHit.
					if (fish.type == Fish.Type.Attachable)
					{
						PlayGlobal.characterManager.AddFish(fish);
					}
					else if (fish.type == Fish.Type.Electra)
					{
						PlayGlobal.characterManager.character.ShockPlayer();
					}
					else if (fish.type == Fish.Type.Bomber || fish.type == Fish.Type.Slimer)
					{
					}
					else if (fish.type == Fish.Type.MinnowStinger)
					{
						PlayGlobal.obstacleManager.StartMinnowEffect(fish.fromRight);
						// The int overload gives 50 to 249, with no +300 offset, so the minnow's
						// push is weaker than the shield push.
						float xTempM = Random.Range(50, 250);

						fish.Ragdollify(new Vector3(-fish.transform.localScale.x * xTempM, -700, 0));
					}
					else if (fish.type == Fish.Type.Driller)
					{
					}
					else
					{
						PlayGlobal.obstacleManager.FishHit(fish);
					}
				}
				else
				{
					// A shielded Bomber contact does nothing and keeps its collider, so the shield
					// is not spent on it.
					if (fish.type != Fish.Type.Bomber)
					{
						GlobalReference.boosterManager.ShieldHit(); 
						// The push ranges from 350 to 599 sideways, against the fish's facing
						// sign.
						float xTemp = Random.Range(50, 250);
						xTemp += 300;
						float yTemp = Random.Range(50, 250);
						yTemp += 300;
						fish.Ragdollify(new Vector3(-fish.transform.localScale.x * xTemp, -700, 0));
						DestroyObject(GetComponent<Collider>());
					}
				}
			}
			else if (other.gameObject.tag == "Obstacles" && fish.type != Fish.Type.Driller)
			{
				FishHelper helper = other.GetComponent<FishHelper>();
				// Only fish above local y -350 collide this way, and the other object must carry a
				// FishHelper.
				if (transform.localPosition.y > -350 && helper != null)
				{
					float xTemp = Random.Range(50, 250);
					xTemp += 300;
					float yTemp = Random.Range(50, 250);
					yTemp += 300;

					fish.Ragdollify(new Vector3(-fish.transform.localScale.x * xTemp, -700, 0));
					// Uses the second roll for the other fish, so each one gets its own push of
					// 350 to 599 against its facing sign.
					helper.fish.Ragdollify(new Vector3(-helper.fish.transform.localScale.x * yTemp, -700, 0));
					DestroyObject(GetComponent<Collider>());
				}
			}
			else if (other.gameObject.tag == "DestroyerAboweWater")
			{
				PlayGlobal.obstacleManager.DestroyFish(fish);
			}
		}
	}
}
