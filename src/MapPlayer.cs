/*
 * Animates the player marker along a Bezier path on the map, in node units where progress is
 * scaled by path point count minus one. SetPlayerInitPosition places it at the previous progress.
 * SetPlayerPosition sets the destination from current progress and arms animation after a frame.
 * Update then eases the marker there while playing a moving sound whose pitch rises. On arrival
 * the callback fires once and the sound stops, while the start button's release marks the game
 * started and opens the transition dialog.
 */
using UnityEngine;
using System.Collections;

public class MapPlayer : MonoBehaviour {

    public GameUIButtonScaleDown startGameBtn;
    public float animSpeed = 1;

    AudioPlayer playerAudio;

    BezierPath path;

    int nodeMultiplier;

    float prevPosition; //prevPosition
    float destination;  //final positon
    float currentPos;   //lerping position
    float lerpVal;      //lerping tmer

    System.Action __callback;
    bool callbackFired;

    bool startGame;
    bool readyToAnimate;

    float yOffset;

    MapManager mapManager;

    void Start()
    {
        Events_Set();
    }

    void OnDestroy()
    {
        Events_Clear();
        if (playerAudio != null)
        {
            if (playerAudio.playing)
            {
                playerAudio.Stop();
            }
        }
    }

    void Update()
    {
        //animaton update calculations
        if (path != null && currentPos != destination && readyToAnimate)
        {
            // lerpVal only grows and Mathf.Lerp clamps it at 1, so each frame covers a larger
            // share of the remaining distance.
            lerpVal += Time.deltaTime * animSpeed;
            // Example: at node 8 with destination 2, the marker jumps to 0 and moves forward
            // rather than backward.
            if (currentPos > destination)
            {
                currentPos = 0;
            }
            currentPos = Mathf.Lerp(currentPos, destination, lerpVal);
            if (playerAudio != null)
            {
                if (playerAudio.playing)
                {
                    // Pitch starts at 1 and rises with lerpVal, e.g. 1.5 after half a second at
                    // animSpeed 1.
                    playerAudio.pitch = lerpVal + 1;
                }
                else
                {
                    playerAudio = GlobalReference.audio.PlayClip("MAP PLAYER MOVING","SFX");
                }
            }
            else
            {
                playerAudio = GlobalReference.audio.PlayClip("MAP PLAYER MOVING", "SFX");
            }
            // The path y is shifted down by yOffset and by 2628 per current level index.
            float yPos = path.GetPositionOnPath(currentPos).y - yOffset - (GlobalReference.levelManager.GetCurrentLevelIndex() * 2628);

            Vector3 newPos = new Vector3(path.GetPositionOnPath(currentPos).x, yPos, -25);
            transform.localPosition = newPos;
        }
        else if (currentPos == destination && !callbackFired && __callback != null)
        {
            if (__callback != null)
            {
                __callback();
            }
            callbackFired = true;
            if (playerAudio != null)
            {
                playerAudio.Stop();
            }
        }

    }

    IEnumerator AnimatePlayer()
    {
        // Animation stays off until the end of the frame in which SetPlayerPosition ran.
        yield return new WaitForEndOfFrame();
        readyToAnimate = true;
    }

    public void SetPlayerPosition(System.Action pCallback, float pYOffset)
    {
        yOffset = pYOffset;
        __callback = pCallback;
        nodeMultiplier = path.PathPoints.Count-1;
        // Example: progression 0.5 on a path of 11 points gives destination 5.
        destination = GlobalReference.levelManager.GetLevelProgression() * nodeMultiplier;
        StartCoroutine(AnimatePlayer());
        PlayGlobal.level.SetOpenMapAfterGameOver(false);
    }

    public void SetPlayerInitPosition(MapManager oManager)
    {
    	mapManager = oManager;
        nodeMultiplier = path.PathPoints.Count - 1;

        //animation
        prevPosition = GlobalReference.levelManager.GetPrevLevelProgression() * nodeMultiplier;
        Debug.Log("prevPositionprevPositionprevPositionprevPosition " + prevPosition);

        currentPos = prevPosition;
        // Unlike Update, this start placement does not subtract yOffset.
        float yPos = path.GetPositionOnPath(currentPos).y - GlobalReference.levelManager.GetCurrentLevelIndex() * 2628;
        transform.localPosition = new Vector3(path.GetPositionOnPath(currentPos).x,yPos, -25);
    }

    public bool GetStartGame()
    {
        return startGame;
    }

    void Events_Set()
    {
        // Added in Start and removed in OnDestroy, so the button drops this handler when the
        // player is destroyed.
        startGameBtn.__released += Event_Start_Game;
    }
    
    void Events_Clear()
    {
        startGameBtn.__released -= Event_Start_Game;
    }

    void Event_Start_Game(GameObject pCaller)
    {
        startGame = true;
        if (PlayGlobal.level.firstLoad)
        {
            PlayGlobal.level.firstLoad = false;
        }
        (GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition).
            Set(string.Empty, "MAP", false, false);
    }
}
