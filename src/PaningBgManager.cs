/*
 * Drives the scrolling game background. It eases the scroll animator's speed between the
 * transition range's bounds when panning starts or stops, and saves and restores that speed on the
 * pause event. It also puts each level's textures on the renderers. A level change begins with
 * UpdateBgTextures, after which Update polls once a second until no fishes remain during play.
 * Then the transition effect plays, textures reload 2.5 seconds later, and the obstacle manager's
 * transition flag clears after a further 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class PaningBgManager : MonoBehaviour
{
    /// <summary>
    /// Resources folder prefix; asset names from the level data are appended to it for
    /// Resources.Load.
    /// </summary>
    public const string BG_TEXTURES_PATH = "Art/Backgrounds/";

    public Animator bgScrollAnimator;
    public float speedUpTimeMultiplier;
    public float stopTimeMultiplier;
    public float bonusBGSpeedMultiplier;

    //Background
    public Renderer middleground;
    public Renderer background;
    public Animator water2dAnim;
    public Animator waterColorAnimator;
    public Animator transitionFXAnimator;
    public Range transitionRange;
    public GameObject popBlocker;

	/// <summary>
	/// Indices pair with the three-entry texture arrays: 0 gets the background, 1 the midground, 2
	/// the foreground.
	/// </summary>
	public Renderer[] renderers;

    private bool start;
    private bool stop;
    private bool paused;
    private float currentAnimSpeed;
    private float previousSpeed;
    /// <summary>
    /// Progress of the current ease, shared by starting and stopping, and reset to 0 when an ease
    /// reaches its target.
    /// </summary>
    private float tweenTimer;
    private Texture2D oTexture;
    private Texture2D[] bonusTextures;

    //***Obstacle Check***
    private bool lookForObstacle;
    private float obstacleTime;
    /// <summary>
    /// Poll interval in seconds for the fish check once a transition is requested.
    /// </summary>
    private float obstacleTimer = 1;
    [HideInInspector]
    public bool transititonStarted;

    private void Awake()
    {
        PlayGlobal.backgroundManager = this;
        // The background stays still until StartPanning eases the speed up.
        bgScrollAnimator.speed = 0f;
    }

    void Start()
    {
        Events_Set();

        HandleBGTextures();

        bonusTextures = new Texture2D[3];

        // The last background entry supplies the bonus-level textures, loaded once here for
        // HandleBGTextures(true).
        int index = GlobalReference.data.levels.backGrounds.Count - 1;
        DataLevelBackground.TextureAsset[] textureAssets = new DataLevelBackground.TextureAsset[3] { GlobalReference.data.levels.backGrounds[index].background, GlobalReference.data.levels.backGrounds[index].midground, GlobalReference.data.levels.backGrounds[index].foreground };
        for (int i = 0; i < bonusTextures.Length; i++)
		{
            bonusTextures[i] = Resources.Load(BG_TEXTURES_PATH + textureAssets[i].asset, typeof(Texture2D)) as Texture2D;
		}
    }

    void Update()
    {
        if (!paused)
        {
            if (start)
            {
                tweenTimer += Time.deltaTime / speedUpTimeMultiplier;
                // The ease runs every frame until currentAnimSpeed equals the max exactly, then
                // the flag and the timer are cleared.
                if (currentAnimSpeed != transitionRange.max)
                    EaseStartPanning();
                else
                {
                    start = false;
                    tweenTimer = 0;
                }
            }

            if (stop)
            {
                // The timer grows by deltaTime divided by the multiplier, so doubling
                // stopTimeMultiplier halves how fast the stop ease advances.
                tweenTimer += Time.deltaTime / stopTimeMultiplier;
                if (currentAnimSpeed != transitionRange.min)
                    EaseStopPanning();
                else
                {
                    stop = false;
                    tweenTimer = 0;
                }
            }

            //***Obstacle Check***
            if (lookForObstacle)
            {
                obstacleTime += Time.deltaTime;
                // After more than one second, a transition starts only with no fishes left and the
                // state at Playing; otherwise the count restarts and waits another second.
                if (obstacleTime > obstacleTimer)
                {
                    if (PlayGlobal.obstacleManager.fishes.Count == 0 && PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
                    {
                        lookForObstacle = false;
                        StartTransition();
                        // Stays true until the 1.5 second callback in DelayedCall clears it.
                        transititonStarted = true;
                    }
                    else
                        obstacleTime = 0;
                }
            }
            //***Obstacle Check***
        }
    }

    private void OnDestroy()
    {
        Events_Clear();
    }

    public bool GetStopActive()
    {
        return stop;
    }

    public void HandleBGTextures(bool pBonusLvl = false)
    {
        if (!pBonusLvl)
        {
            // After a 0.1 second wait, the level manager is refreshed and its current index picks
            // the textures to load.
            Global.instance.Wait(0.1f, () =>
            {
                GlobalReference.levelManager.UpdateLevelManager();
                var currentLevelIndex = GlobalReference.levelManager.GetCurrentLevelIndex();
                LoadTextures(currentLevelIndex);
            });
        }
        else
        {
            // Uses the textures that Start loaded, so this branch needs Start to have run first.
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material.mainTexture = bonusTextures[i];
            }
        }
    }

    public void LoadTextures(int currentLevelIndex)
    {
        oTexture = null;
        // The animator gets the index plus one, so level index 0 sets Background to 1.
        waterColorAnimator.SetInteger("Background", currentLevelIndex + 1);
        DataLevelBackground.TextureAsset[] textureAssets = new DataLevelBackground.TextureAsset[3] { GlobalReference.data.levels.backGrounds[currentLevelIndex].background, GlobalReference.data.levels.backGrounds[currentLevelIndex].midground, GlobalReference.data.levels.backGrounds[currentLevelIndex].foreground };

        for (int i = 0; i < renderers.Length; i++)
        {
            // An empty asset name hides that layer instead of loading a texture.
            if (textureAssets[i].asset != string.Empty)
            {
                oTexture = Resources.Load(BG_TEXTURES_PATH + textureAssets[i].asset, typeof(Texture2D)) as Texture2D;
                renderers[i].material.mainTexture = oTexture;
                renderers[i].enabled = true;
                renderers[i].transform.localScale = textureAssets[i].scale;
                renderers[i].transform.localPosition = textureAssets[i].position;
            }
            else
                renderers[i].enabled = false;
        }
        // Waits to the end of the frame, then hides the pop blocker and clears the Loading flag
        // that StartTransition set.
        StartCoroutine(TurnOffPopUpBlocker());
    }

    public void UpdateBgTextures()
    {
        PlayGlobal.obstacleManager.transition = true;
        lookForObstacle = true;
    }

    void StartTransition()
    {
        transitionFXAnimator.SetBool("Loading", true);
        // The new textures are loaded 2.5 seconds into the transition effect.
        Global.instance.Wait(2.5f, DelayedCall);
    }

    void DelayedCall()
    {
        HandleBGTextures();
        GlobalReference.audio.PlayClip("UNLOCK LEVEL", "SFX");
        Global.instance.Wait(1.5f, () =>
        {
            PlayGlobal.obstacleManager.transition = false;
            transititonStarted = false;
        });
    }

    IEnumerator TurnOffPopUpBlocker()
    {
        yield return new WaitForEndOfFrame();
        popBlocker.SetActive(false);
        transitionFXAnimator.SetBool("Loading", false);
    }

    private void EaseStopPanning()
    {
        currentAnimSpeed = TweenHelper.Ease_Linear(transitionRange.max, transitionRange.min, tweenTimer);
        bgScrollAnimator.speed = currentAnimSpeed;
    }

    private void EaseStartPanning()
    {
        // In a bonus run the start ease targets the max times bonusBGSpeedMultiplier instead of
        // the plain max.
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
            currentAnimSpeed = TweenHelper.Ease_Linear(transitionRange.min, transitionRange.max * bonusBGSpeedMultiplier, tweenTimer);
        else
            currentAnimSpeed = TweenHelper.Ease_Linear(transitionRange.min, transitionRange.max, tweenTimer);

        bgScrollAnimator.speed = currentAnimSpeed;
    }

    public void StartPanning()
    {
        start = true;
        stop = false;
    }

    public void StopPanning()
    {
        // Cancels any start ease; the stop ease then runs from transitionRange.max, not from the
        // current speed.
        if (start)
            start = false;

        stop = true;
    }

    /// <summary>
    /// Sets the speed directly, leaving currentAnimSpeed and the ease flags unchanged.
    /// </summary>
    public void SetAnimSpeed(float xSpeed)
    {
        bgScrollAnimator.speed = xSpeed;
    }

    public void MoveOut()
    {
        GetComponent<Animation>().Play("Game Background Out");
    }

    public void MoveIn()
    {
        GetComponent<Animation>().Play("Game Background In");
    }

    #region Events
    void Events_Set()
    {
        EventManager.AddListener("Scene_Paused", Event_Paused);
    }

    void Events_Clear()
    {
        EventManager.RemoveListener("Scene_Paused", Event_Paused);
    }

    void Event_Paused(object pParam)
    {
        // The event parameter must be a boxed bool, or this cast throws.
        paused = (bool)pParam;
        if (paused)
        {
            // The speed is saved so that unpausing puts back exactly what was running, including a
            // speed partway through an ease.
            previousSpeed = bgScrollAnimator.speed;
            bgScrollAnimator.speed = 0f;
        }
        else
            bgScrollAnimator.speed = previousSpeed;
    }
    #endregion
}
