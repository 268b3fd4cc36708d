/*
 * Falling bomb for one of three lanes. Set places it at a fixed start point for its lane. Update
 * then waits delayThreshold seconds, moves the bomb down every frame, and after timerThreshold
 * seconds of dropping asks the obstacle manager to remove it. During play, collisions go to the
 * obstacle manager or the shield booster depending on what was hit. OnDestroy credits a bomber
 * minion objective unless the bomb struck the player, and a pause event freezes its animator.
 */
using UnityEngine;

public class BomberBomb : MonoBehaviour
{
    [HideInInspector]
    public FishBomber.Lanes lane;

    public Animator animator;

    Transform _transform;

    /// <summary>
    /// The three start points share height and depth and differ only in x, 80 units either side of
    /// centre.
    /// </summary>
    Vector3 BOMBPOSITION_LEFT = new Vector3(-80, 750, -5);
    Vector3 BOMBPOSITION_MIDDLE = new Vector3(0, 750, -5);
    Vector3 BOMBPOSITION_RIGHT = new Vector3(80, 750, -5);

    public float dropSpeed = 6;

    [HideInInspector]
    public bool delay = true;

    /// <summary>
    /// dropping turns on when the delay ends or through SetDropping; timer counts only time spent
    /// dropping.
    /// </summary>
    bool dropping;
    float timer;
    float timerThreshold = 15;

    float delayTimer;
    public float delayThreshold = 5;

    bool hitPlayer;

    void Awake()
    {
        _transform = transform;
    }

    void Start()
    {
        Events_Set();
    }

    void Update()
    {
        if (!Global.scene.paused)
        {
            // delay starts true, so each bomb waits delayThreshold seconds (5 by default) unless a
            // caller clears delay first.
            if (delay)
            {
                delayTimer += Time.deltaTime;

                if (delayTimer >= delayThreshold)
                {
                    dropping = true;
                    delay = false;

                    delayTimer = 0;
                }
            }

            if (dropping)
            {
                Drop();

                timer += Time.deltaTime;
                // Example: with the default 15 second limit at 60 frames per second, a bomb falls
                // 6 × 60 × 15 = 5400 units before removal is requested.
                if (timer >= timerThreshold)
                {
                    dropping = false;

                    PlayGlobal.obstacleManager.DestroySpecificBomb(this);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
        {
            if (!PlayGlobal.debugManager.playerIsInvincible)
            {
                if (other.gameObject.tag == "Head")
                {
                    if (!GlobalReference.boosterManager.GetShieldActive())
                    {
                        // hitPlayer is set before the removal call because OnDestroy reads it to
                        // skip the objective credit for a bomb that hit the player.
                        hitPlayer = true;              
                        PlayGlobal.obstacleManager.BombHit(base.transform.position);
                        PlayGlobal.obstacleManager.DestroySpecificBomb(this);
                    }
                    else
                    {
                        // With a shield up the hit is absorbed and hitPlayer stays false, so
                        // destruction still credits the objective.
                        GlobalReference.boosterManager.ShieldHit();

                        PlayGlobal.obstacleManager.DestroySpecificBomb(this);
                    }
                }
                else if (other.gameObject.tag == "Log")
                {
                    PlayGlobal.obstacleManager.DestroySpecificBomb(this);
                }
                else if (other.gameObject.tag == "Shield")
                {
                    PlayGlobal.characterManager.character.shield.PlayHitAnimation();
                    PlayGlobal.obstacleManager.DestroySpecificBomb(this);
                }
            }
        }
    }

    void OnDestroy()
    {
        if (!hitPlayer)
        {
            GlobalReference.objectivesManager.CheckForBomberMinionObjective();
        }

        Events_Clear();
    }

    public void SetDropping(bool pDropping)
    {
        dropping = pDropping;
    }

    public void Set(FishBomber.Lanes pLane)
    {

        lane = pLane;
        // A lane value outside these three leaves the position unchanged; Awake must already have
        // cached _transform.
        if (lane == FishBomber.Lanes.Left)
        {
            _transform.position = BOMBPOSITION_LEFT;
        }
        else if (lane == FishBomber.Lanes.Middle)
        {
            _transform.position = BOMBPOSITION_MIDDLE;
        }
        else if (lane == FishBomber.Lanes.Right)
        {
            _transform.position = BOMBPOSITION_RIGHT;
        }
    }

    void Drop()
    {
        // Moves dropSpeed units per Update call; the step is not scaled by Time.deltaTime.
        Vector3 _dropPos = _transform.position;
        _dropPos.y -= dropSpeed;

        _transform.position = _dropPos;
    }

    void PlayOpenSFX()
    {
        GlobalReference.audio.PlayClip("FISH BOMBER MINION OPEN", "SFX");
    }

    void PlayCloseSFX()
    {
        GlobalReference.audio.PlayClip("FISH BOMBER MINION CLOSE", "SFX");
    }

    protected virtual void Events_Set()
    {
        // Added in Start and removed in OnDestroy, so the listener is paired with the bomb's
        // lifetime.
        EventManager.AddListener("Scene_Paused", Event_Paused);
    }

    protected virtual void Events_Clear()
    {
        EventManager.RemoveListener("Scene_Paused", Event_Paused);
    }

    protected virtual void Event_Paused(object pParam)
    {
        // The event parameter must be a boxed bool; speed 0 freezes the bomb's animation and 1
        // resumes it.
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
}
