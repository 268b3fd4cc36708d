/*
 * Turns a touch drag into fish tagging. While the level is underwater and the character is not
 * shocked, a moving first touch sets TaggingStarted and a tracer object follows the finger;
 * lifting every touch after a drag sets TaggingFinished, which makes the obstacle manager catch
 * the tagged fish. Any other game state cancels the drag. Finished and canceled states hide the
 * tracer and fall back to None, and prevState keeps each frame's result for the next HandleInput.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnderwaterInputManager : MonoBehaviour 
{
    private const string PATH_TRACE = "Trace/Trace";
    public enum State
    {
        None,
        TaggingStarted,
        TaggingCanceled,
        TaggingFinished
    }
    [HideInInspector] public State state;
    /// <summary>
    /// Holds the state as it stood at the end of the previous frame; HandleInput needs it to tell a
    /// finished drag from no input.
    /// </summary>
    public State prevState;
    public float traceSpeed = 1f;

    private Vector3 moveTo;
    private Vector3 tapPosition;
    private Vector3 offScreenPosition;
    private int numTouches;
	private GameObject source;
    private GameObject tracer;
    private Vector3 prevTracerObjectPosition;
    private List<GameObject> tracerObjects = new List<GameObject>();
    private float minTracerObjectDistance = 30;

    void Start()
    {
		source = Resources.Load(PATH_TRACE) as GameObject;
	}
		
	private void Update() 
	{
		if(PlayGlobal.level.currentGameState == PlayLevel.GameState.UnderWater && !PlayGlobal.characterManager.character.GetShockedState())
		{
            HandleInput();
        }
		else
		{
            // Set every frame outside underwater play, which hides the tracer and ends any drag in
            // progress.
            state = State.TaggingCanceled;
        }

		if(state == State.TaggingStarted)
		{
            DrawTrace();
        }
		else if(state == State.TaggingFinished)
		{
            PlayGlobal.underwaterGameManager.obstacleManager.CatchTaggedFish();
            Cleanup();
            state = State.None;
        }
		else if(state == State.TaggingCanceled)
		{
            Cleanup();
            state = State.None;
		}

        UpdatePrevState();
	}

    private void UpdatePrevState()
    {
        prevState = state;
    }

    private void HandleInput()
    {
        numTouches = Input.touchCount;

        // A held but unmoving touch leaves state as it was, so an active drag keeps drawing the
        // trace.
        if(numTouches > 0 && Input.touches[0].phase == TouchPhase.Moved)
        {
            state = State.TaggingStarted;
        }
        else if(numTouches == 0 && prevState == State.TaggingStarted)
        {
            // Only a drag that was active last frame can finish; touches that never moved end
            // nothing.
            state = State.TaggingFinished;
        }
    }

    private void DrawTrace()
    {
        tapPosition = Vector3.zero;
        InputHelper.Tap_Position(ref tapPosition, 0); 
		// Converts the first touch position from screen space to world space for the tracer.
		moveTo = PlayGlobal.gameCamera.GetComponent<Camera>().ScreenToWorldPoint(tapPosition); 

        if(tracer == null)
        {
            // Created once from the prefab loaded in Start and reused for every later drag.
            tracer = Object.Instantiate(source, moveTo, Quaternion.identity) as GameObject;
            tracer.transform.parent = this.transform;
        }
        else
        {
            tracer.transform.localPosition = moveTo;
        }
    }

    private void Cleanup()
    {
        if(tracer != null)
        {
            // The tracer is pushed to z 2000 rather than destroyed, so DrawTrace can reuse the
            // same instance.
            tracer.transform.localPosition = new Vector3(tracer.transform.localPosition.x, tracer.transform.localPosition.y, 2000);
        } 
    }
}
