/*
 * Timed target zone that fills while the character's tilt stays within zoneHalfAngle of the zone's
 * own angle. It is set up with SetZoneParameters, and optionally SetMovingZoneParameters, and it
 * ticks only while the level is playing, sweeping back and forth if moving. When the fill time is
 * reached it pays coins scaled by the zone multiplier, updates the run counters and objectives,
 * then ends. If the tilt is outside once the life span has passed, it ends unfilled. Ending clears
 * earlier zones through the manager and destroys this object.
 */
using UnityEngine;

public class ZonePrefab : MonoBehaviour
{
	public Animator animator;
	public float zoneHalfAngle = 15f;

	private CollectiblesManager manager;
	private float lifeSpan;
	private float fillTime;
	private int coinReward;
	private float lifeTimer;
	private float fillTimer;
	private bool started;

	private bool moving;
	private float speed;
	private float minAngle;
	private float maxAngle;
	private float angle;
	private int direction = 1;

	public void SetMovingZoneParameters(float pSpeed, float pMaxAngle, float pMinAngle, bool pMoving)
	{
		speed = pSpeed;
		maxAngle = pMaxAngle;
		minAngle = pMinAngle;
		moving = pMoving;
		// The sweep starts at the lower bound and moves toward maxAngle, since direction starts at
		// 1.
		angle = pMinAngle;
	}

	public void SetZoneParameters(float pLifeSpan, float pFillTime, CollectiblesManager pManager, int pColour, int pCoinReward)
	{
		lifeSpan = pLifeSpan;
		fillTime = pFillTime;
		manager = pManager;
		coinReward = pCoinReward;

		animator.SetInteger("Color", pColour);
		GlobalReference.audio.PlayClip("ZONE APPEAR", "ZONE");
	}

	private void Update()
	{
		if (PlayGlobal.level.currentGameState != PlayLevel.GameState.Playing)
		{
			return;
		}

		lifeTimer += Time.deltaTime;

		if (moving)
		{
			angle += direction * speed * Time.deltaTime;

			if (angle >= maxAngle || angle <= minAngle)
			{
				// Overshoot is clamped to the bound before turning; for example, with min 0 and
				// max 30, an angle of 31 becomes 30 and heads back.
				angle = Mathf.Clamp(angle, minAngle, maxAngle);
				direction = -direction;
			}

			transform.localEulerAngles = new Vector3(0, 0, angle);
		}

		// Pivot z measured from 180 as a signed -180 to 180 value; for example, a pivot of 190
		// gives 10.
		float tilt = Mathf.DeltaAngle(180, PlayGlobal.characterManager.character.pivotTransfrom.localEulerAngles.z);

		// Compares by the shortest angle; for example, tilt 10 and zone 350 differ by 20, which is
		// outside a 15 degree half angle.
		if (Mathf.Abs(Mathf.DeltaAngle(tilt, transform.localEulerAngles.z)) <= zoneHalfAngle)
		{
			// Counted and sounded on the first entry only, not on each re-entry.
			if (!started)
			{
				started = true;
				manager.Game_Run_Zones_Started_Count++;
				GlobalReference.audio.PlayClip("ZONE FILL", "ZONE");
			}

			// Fill time builds up across entries; leaving pauses the fill but doesn't reset it.
			fillTimer += Time.deltaTime;
			animator.SetFloat("Fill", fillTimer / fillTime);

			if (fillTimer >= fillTime)
			{
				ZoneComplete();
			}
		}
		else if (lifeTimer >= lifeSpan)
		{
			// Reached only while the tilt is outside, so a zone is never timed out while it is
			// being filled.
			GlobalReference.audio.PlayClip("ZONE INCOMPLETE", "ZONE");
			End();
		}
	}

	private void ZoneComplete()
	{
		// The reward is a float; for example, 10 coins at a multiplier of 1.5 adds 15 to the run
		// total.
		float coins = coinReward * GlobalReference.multiplierManager.GetZoneMultiplier();

		PlayGlobal.level.coinsGathered += coins;
		manager.Game_Run_Coin_Count_ZoneReward_Count += coins;
		manager.Game_Run_Zones_Filled_Count++;

		GlobalReference.objectivesManager.CheckForZoneObjective(moving);
		PlayGlobal.characterAnimHelper.PlayCoinParticleFX();
		GlobalReference.audio.PlayClip("ZONE COMPLETE", "ZONE");
		EventManager.Get("UI UPDATE CURRENCY").Call(true);

		End();
	}

	private void End()
	{
		manager.ClearPreviousZones();
		Destroy(gameObject);
	}
}
