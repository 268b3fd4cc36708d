/*
 * Runs one jumping fish obstacle from spawn to removal. Awake caches the Animator and the child
 * FishHelper and subscribes to the pause event. Start either rolls whether the fish jumps or
 * forces a jump for the tutorial, and writes the result to the "FishDifficulty" animator integer,
 * which subclasses read in their own Start. A fish leaves play either by being shaken off, after
 * which Update drops it until it falls below -1000, or by Ragdollify, which hands it to physics
 * for three seconds. Both routes end in DestroySelf, and OnDestroy unsubscribes and credits
 * objectives and achievements.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
	public Type type;

	[HideInInspector]
	public Animator animator;

	[HideInInspector]
	public FishHelper fishHelper;

	[HideInInspector]
	public bool jumped = true;

	[HideInInspector]
	public bool attachedMidAir;
	/// <summary>
	/// Cleared only by ShakeOff; from then on Update drives the position every frame.
	/// </summary>
	private bool attached = true;

	[HideInInspector]
	public bool tutorial;

	[HideInInspector]
	public bool fromRight;

	public ParticleSystem splashLeft;
	public ParticleSystem splashRight;

	private float yPos;

	/// <summary>
	/// Target local y for the fall after a shake-off, chosen once in Start.
	/// </summary>
	private float dropPosition;
	private float dropTimer;

	private Vector3 _position;

	private int shakeOffCounter;

	private bool ragdollDeath;

	private Vector3 force;

	private Rigidbody[] rBody;
	private bool suicideInit;

	public enum Type
	{
		None = 0,
		Attachable = 1,
		Electra = 2,
		Angler = 3,
		Meglamouth = 4,
		Bomber = 5,
		Driller = 6,
		Slimer = 7,
		MinnowStinger = 8,
		Assassin = 9
	}

	protected virtual void Awake ()
	{
		animator = GetComponent<Animator>();

		fishHelper = GetComponentInChildren<FishHelper>();

		Events_Set();
	}

	protected virtual void Start ()
	{
		if (!tutorial)
		{
			SetDifficulty();
		}
		else
		{
			ForceJumpingFish();
		}

		// The float overload returns a value between the two bounds, so the target lies somewhere
		// from -1500 to -1000.
		dropPosition = Random.Range(-1000f, -1500f);

		_position = transform.localPosition;
	}

	protected virtual void OnDestroy ()
	{
		Events_Clear();

		// Bombers and fish destroyed after game over never count toward fish objectives or the
		// jump achievement.
		if (jumped && type != Type.Bomber && PlayGlobal.level.currentGameState != PlayLevel.GameState.GameOver)
		{
			GlobalReference.objectivesManager.CheckForFishObjective(type);
			GlobalReference.gameServices.Increment_Achievements_Jump_All_Fish(1);
		}

		if (tutorial)
		{
			PlayGlobal.obstacleManager.FishTutorialComplete();
			tutorial = false;
			GlobalReference.gameServices.Increment_Achievements_Jump_All_Fish(1);
		}
	}

	private void Update ()
	{
		if (!attached)
		{
			dropTimer += Time.deltaTime;
			// Unparenting makes localPosition a world position, so the eased y is in world units
			// from here on.
			transform.parent = null;
			// Eases from the current y toward dropPosition as dropTimer grows, and the fish is
			// removed once y passes below -1000.
			yPos = TweenHelper.Ease_Sqrt_In(transform.localPosition.y, dropPosition, dropTimer);
			_position.y = yPos;
			transform.localPosition = _position;

			if (yPos < -1000f)
			{
				DestroySelf();
			}
		}
	}

	public void Set (bool pFromRight)
	{
		fromRight = pFromRight;
	}

	public void SetTutorial ()
	{
		tutorial = true;
	}

	protected virtual void FishJump ()
	{
		splashLeft.Play();
		GlobalReference.audio.PlayClip("FISH JUMP", "SFX");
	}

	protected virtual void FishLand ()
	{
		splashRight.Play();
		GlobalReference.audio.PlayClip("FISH LAND", "SFX");
	}

	protected virtual void SetDifficulty ()
	{
		// The int overload yields 0 to 100. The 11 values from 0 to 10 (about 11%) leave the fish
		// non-jumping, and any higher roll sets FishDifficulty to 1.
		float difficultyChance = Random.Range(0, 101);
		if (difficultyChance > 10)
		{
			animator.SetInteger("FishDifficulty", 1);
		}
		else
		{
			jumped = false;
		}
	}

	private void ForceJumpingFish ()
	{
		// Fetches the Animator here if the field has not been filled yet, because the tutorial
		// path relies on it.
		if (animator == null)
		{
			animator = gameObject.GetComponent<Animator>();
		}

		animator.SetInteger("FishDifficulty", 1);
	}

	/// <summary>
	/// Returns true on the call that reaches the manager's required count, and on any later call.
	/// For example, with a requirement of 3, the third call returns true and starts the drop.
	/// </summary>
	public bool ShakeOff ()
	{
		bool destroy = false;
		shakeOffCounter++;
		if (shakeOffCounter >= PlayGlobal.obstacleManager.jumpsRequiredToShakeOffSnapper)
		{
			attached = false;
			destroy = true;
		}
		else
		{
			destroy = false;
		}
		return destroy;
	}

	public void DestroySelf ()
	{
		// Clears the tutorial flag before destruction, so OnDestroy does not report the tutorial
		// as complete a second time.
		if (tutorial)
		{
			PlayGlobal.obstacleManager.FishTutorialComplete();
			tutorial = false;
		}
		PlayGlobal.obstacleManager.DestroyFish(this);
	}

	protected virtual void Events_Set ()
	{
		EventManager.AddListener("Scene_Paused",  Event_Paused);
	}

	protected virtual void Events_Clear ()
	{
		EventManager.RemoveListener("Scene_Paused",  Event_Paused);
	}

	protected virtual void Event_Paused (object pParam)
	{
		// The event payload must be a bool, or the cast throws.
		bool isPaused = (bool)pParam;
		if (isPaused)
		{
			animator.speed = 0;
		}
		else
		{
			animator.speed = 1;
		}
	}

	/// <summary>
	/// Turns every child rigidbody into a gravity-driven body and disables the animator so that it
	/// stops overriding their poses. FixedUpdate then does the pushing.
	/// </summary>
	public void Ragdollify(Vector3 pforce)
	{
		force = pforce;
		rBody = GetComponentsInChildren<Rigidbody>();

		if (rBody != null)
		{
			for (int i = 0; i < rBody.Length; i++)
			{
				if (rBody[i] != null)
				{
					rBody[i].isKinematic = false;
					rBody[i].useGravity = true;
				}
			}
		}

		animator.enabled = false;
		ragdollDeath = true;
	}

	void FixedUpdate()
	{
		if (ragdollDeath)
		{
			// Schedules removal only once, three seconds after the first physics step of the
			// ragdoll.
			if (!suicideInit)
			{
				Global.instance.Wait(3f, Suicide);
				suicideInit = true;
			}

			if (rBody != null)
			{
				for (int i = 0; i < rBody.Length; i++)
				{
					if (rBody[i] != null)
					{
						// Adds force times the step time each physics step, which gives a steady
						// push on top of gravity. For example, a force with x = -400 moves each
						// body 8 units per step at a 0.02 second step.
						rBody[i].MovePosition(rBody[i].position + force * Time.deltaTime);
					}
				}
			}
		}
	}

	private void Suicide()
	{
		DestroySelf();
	}

	private void PlayAttackWarningSFX()
	{
		GlobalReference.audio.PlayClip("FISH JUMP WARNING", "SFX");
	}
}
