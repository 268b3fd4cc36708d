/*
 * Releasing the touch button marks the rewards manager as accessing the store, opens the global
 * transition dialog with its back path set to the map, and sends navigation analytics. Handlers
 * are attached in Start and detached in OnDestroy, so rewardButton must be assigned before Start.
 */
using UnityEngine;
using P31.ThirdDimension;

public class RewardButton : MonoBehaviour
{
    public InputColliderTouchButton rewardButton;
    [HideInInspector]
    public LevelRewardsButtonController buttonController;

    void Awake()
    {
    }

    void Start()
    {
        Events_Set();
    }

    void OnDestroy()
    {
        Events_Clear();
    }
    
    void Input_Released(GameObject pCaller)
    {
        PlayGlobal.rewardsManager.AccessingStore = true;

        GlobalDialogs_Transition tDialog = GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;
        tDialog.SetStoreBackPath("MAP", false);
        
        Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav/StoreSelected", "Map Reward");
        if(buttonController != null)
        {
            // The reward index is zero-based, so index 0 is reported as "Level 1". This event is
            // sent only when a controller has been assigned.
            Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "GameRewardTapped", GlobalReference.data.player.lifeTimeRewardViews, ("Level " + (buttonController.rewardIndex + 1).ToString()));
        }
    }

    void Input_Canceled(GameObject pCaller)
    {
    }

    void Events_Set()
    {
        rewardButton.__released += Input_Released;
        rewardButton.__canceled += Input_Canceled;
    }

    void Events_Clear()
    {
        rewardButton.__released -= Input_Released;
        rewardButton.__canceled -= Input_Canceled;
    }
}
