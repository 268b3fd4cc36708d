/*
 * Controls one character on the log: a sine-shaped jump, an electric shock timer, and a ragdoll
 * that gives the rig to physics and eases the animation blend toward 1. Update advances all three
 * each frame. The class also parents attached fish to anchors, creates and removes a shield, and
 * plays character sounds. Booster calls are passed to the booster manager.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
	public CharacterManager.Type type;

	public Animator animator;
	public Animator CostumeAnimator;

	public GameObject pivot;
	public GameObject shieldSource;
	public Transform[] fishAnchors;

	public float jumpHeight = 120f;
	public float jumpTime = 0.6f;
	public float shockTime = 1.5f;

	[HideInInspector] public Transform pivotTransfrom;
	[HideInInspector] public int running;
	[HideInInspector] public bool characterIsOnTheLog = true;
	[HideInInspector] public CharacterShield shield;

	private CharacterAnimationManager animationManager;
	private Rigidbody2D[] bodies;
	private Vector3 _position;
	private float jumpTimer;
	private float shockTimer;
	private float ragdollTimer;
	private float ragdollDuration;
	private bool ragdoll;

	private void Awake()
	{
		pivotTransfrom = pivot.transform;
		// Hash of the full run state path, for comparing against Animator state hashes.
		running = Animator.StringToHash("Base Layer." + PlayGlobal.CHARACTER_ANIMATION_RUN);
		animationManager = GetComponentInChildren<CharacterAnimationManager>();
		// The true argument includes inactive children, so every body in the physics rig takes
		// part in the ragdoll.
		bodies = animationManager.physicsRoot.GetComponentsInChildren<Rigidbody2D>(true);
	}

	private void Update()
	{
		if (jumpTimer > 0)
		{
			jumpTimer -= Time.deltaTime;
			_position = transform.localPosition;
			// Height follows half a sine wave over the jump. With jumpTime 0.6 and jumpHeight 120,
			// at 0.3 s left the height is sin(π/2)·120 = 120. Once the timer runs out, y snaps to
			// 0.
			_position.y = jumpTimer > 0 ? Mathf.Sin(jumpTimer / jumpTime * Mathf.PI) * jumpHeight : 0;
			transform.localPosition = _position;
		}

		if (shockTimer > 0)
		{
			shockTimer -= Time.deltaTime;
		}

		if (ragdoll && animationManager.lerp < 1)
		{
			ragdollTimer += Time.deltaTime;
			// The blend rises from 0 to 1 over the ragdoll duration, for example 0.5 after 1 s of
			// a 2 s ragdoll. A zero duration clamps straight to 1.
			animationManager.lerp = Mathf.Clamp01(ragdollTimer / ragdollDuration);
		}
	}

	#region Movement

	public void Jump()
	{
		// A new jump cannot start while one is in progress.
		if (jumpTimer > 0)
		{
			return;
		}

		jumpTimer = jumpTime;
		animator.SetTrigger(PlayGlobal.CHARACTER_ANIMATION_JUMP);
		GlobalReference.audio.PlayClip("CHARACTER JUMP", "CHARACTER");

		PlayGlobal.characterManager.DestroyAttachedFish();
	}

	public void ShockPlayer()
	{
		shockTimer = shockTime;
		animator.SetTrigger("Shocked");
		GlobalReference.audio.PlayClip("FISH ELECTRA STUN", "FISH");
	}

	public bool GetShockedState()
	{
		return shockTimer > 0;
	}

	public void PositionFish()
	{
		for (int i = 0; i < PlayGlobal.characterManager.attachedFish.Count; i++)
		{
			// Fish i goes to anchor i, so there must be at least as many anchors as attached fish
			// or the index throws.
			PlayGlobal.characterManager.attachedFish[i].transform.parent = fishAnchors[i];
			PlayGlobal.characterManager.attachedFish[i].transform.localPosition = Vector3.zero;
		}
	}

	public void PackageHitCharacter()
	{
		animator.SetTrigger("PackageHit");
		GlobalReference.audio.PlayClip("BIRD PACKAGE DELIVERED", "PACKAGE");
	}

	#endregion

	#region Ragdoll

	public void RagdollDeath(float pXForce, float pYForce, float pDuration, ForceMode2D pMode, Vector3 pHitPosition)
	{
		characterIsOnTheLog = false;
		ragdoll = true;
		ragdollTimer = 0;
		ragdollDuration = pDuration;

		animationManager.PhysxRigToAnimation();

		for (int i = 0; i < bodies.Length; i++)
		{
			bodies[i].isKinematic = false;
			bodies[i].AddForceAtPosition(new Vector2(pXForce, pYForce), pHitPosition, pMode);
		}
	}

	public void ReverseRagdoll()
	{
		ragdoll = false;
		// Resets the blend to 0.
		animationManager.lerp = 0;

		for (int i = 0; i < bodies.Length; i++)
		{
			bodies[i].isKinematic = true;
		}

		characterIsOnTheLog = true;
	}

	public void ResetCharacter()
	{
		jumpTimer = 0;
		shockTimer = 0;

		transform.localPosition = Vector3.zero;
		pivotTransfrom.localPosition = Vector3.zero;
		// Returns the pivot to a 180-degree turn about z.
		pivotTransfrom.localEulerAngles = new Vector3(0, 0, 180);
	}

	#endregion

	#region Boosters

	public void ActivateBoosters()
	{
		GlobalReference.boosterManager.ActivateBoosters();
	}

	public void DeactivateBoosters()
	{
		GlobalReference.boosterManager.DeactivateBoosters();
	}

	public void SetupShield()
	{
		// The shield is created only once; later calls keep the existing one until RemoveShield
		// clears it.
		if (shield == null)
		{
			shield = Instantiate(shieldSource).GetComponent<CharacterShield>();
			shield.transform.parent = pivotTransfrom;
			shield.transform.localPosition = Vector3.zero;
		}
	}

	public void RemoveShield()
	{
		if (shield != null)
		{
			Destroy(shield.gameObject);
			shield = null;
		}
	}

	#endregion

	#region Audio

	public void PlayCharacterFallSFX()
	{
		// Any type other than Jane plays Jack's sound.
		GlobalReference.audio.PlayClip(type == CharacterManager.Type.Jane ? "CHARACTER JANE FALL" : "CHARACTER JACK FALL", "CHARACTER");
	}

	public void PlayFishHitSFX()
	{
		GlobalReference.audio.PlayClip(type == CharacterManager.Type.Jane ? "CHARACTER JANE HIT" : "CHARACTER JACK HIT", "CHARACTER");
	}

	public void PlayShieldHitSFX()
	{
		GlobalReference.audio.PlayClip("SHIELD IMPACT", "BOOSTER");
	}

	#endregion
}
