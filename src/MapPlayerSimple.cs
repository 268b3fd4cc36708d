/*
 * Map player marker that registers itself as the global map player in Start, shows the total
 * distance text, and on Start_Game marks the game started and opens the transition dialog.
 */
using UnityEngine;
using TMPro;

public class MapPlayerSimple : MonoBehaviour {
    
    public TextMeshPro globalDistanceTF;
    bool startGame;

    void Start()
    {
        PlayGlobal.mapPlayer = this;
    }

    void OnDestroy()
    {
    }

    public bool GetStartGame()
    {
        return startGame;
    }

    public void SetGlobalDistanceTF(string xVal)
    {
        globalDistanceTF.text = xVal;
    }

    public void Start_Game(){
        startGame = true;
        if (PlayGlobal.level.firstLoad)
        {
            PlayGlobal.level.firstLoad = false;
        }
        (GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition).
            Set(string.Empty, "MAP", false, false);
    }

    /// <summary>
    /// Button handler signature; the caller argument is ignored.
    /// </summary>
    void Event_Start_Game(GameObject pCaller)
    {
        Start_Game();
    }
}
