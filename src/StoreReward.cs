/*
 * Plays a store reward bird that pays out on the first press of the inherited object button and
 * leaves on later presses. The first press works out the coins and fish bucks, picks the matching
 * animation, credits and saves the player data, refreshes the currency display, marks the rewards
 * as collected, and schedules the exit for 2 seconds later. A later press starts the exit at once
 * and closes the dialog 1.5 seconds later. Scene pause events freeze and resume the bird animator.
 */
using UnityEngine;
using System.Linq;
using P31.Utilities;
using TMPro;

public class StoreReward : DeliveryReward
{
    public Animator StoreBirdAnimator;
    public TextMeshPro coinText;
    public TextMeshPro fishBucksText;
    public GlobalDialog_StoreRewardBird dialogBird;
    bool secondPress = false;
    
    void Start()
    {
        base.Start();
        Events_Set();
    }

    /// <summary>
    /// recall base class destroy
    /// clear event references here
    /// </summary>
    ///
    void OnDestroy()
    {
        base.OnDestroy();
        Events_Clear();
    }

    /// <summary>
    /// the bird should now be exited
    /// overrided from the base
    /// </summary>
    public override void BirdExitScreen()
    {
        // Passes false here, while the payout path passes true.
        EventManager.Get("UI UPDATE CURRENCY").Call(false);

        StoreBirdAnimator.SetTrigger("Outro");
    }
    
    void CloseDialog()
    {
        dialogBird.Close();
    }

    /// <summary>
    /// the reward texts shown by the bird
    /// </summary>
    ///
    public void SetBirdText(string pCoinCount = "", string pFishBucks = "")
    {
        // With the default empty arguments, each text shows only "+".
        coinText.text = "+" + pCoinCount.ToString();
        fishBucksText.text = "+" + pFishBucks.ToString();
    }

    //---- Events
    void Event_ReleasePackage(GameObject pCaller)
    {
        int coins = 0;
        int fishBux = 0;

        // secondPress is never reset, so each instance pays out at most once and sends every later
        // press to the else branch.
        if(!secondPress)
        {
            secondPress = true;

            coins = PlayGlobal.rewardsManager.CalculateAwardedGoldCoins(0);
            fishBux = PlayGlobal.rewardsManager.CalculateAwardedFishBucks(0);

            SetBirdText(coins.ToString(), fishBux.ToString());

            // If both amounts are zero, no animation trigger fires, but the texts still read "+0"
            // and the data is still saved.
            if(coins > 0 && fishBux <= 0)
            {
                StoreBirdAnimator.SetTrigger("CoinReward");
            }
            else if(coins <= 0 && fishBux > 0)
            {
                StoreBirdAnimator.SetTrigger("FishBucksReward");
            }
            else if(coins > 0 && fishBux > 0)
            {
                StoreBirdAnimator.SetTrigger("CoinAndFishBucksReward");
            }

            GlobalReference.data.player.coins += coins;
            GlobalReference.data.player.premiumCurrency += fishBux;

            GlobalReference.data.Save();
            PlayGlobal.ui.Update_Top_Hud();
            EventManager.Get("UI UPDATE CURRENCY").Call(true);

            PlayGlobal.rewardsManager.SetCollectedRewards();

            // Invoke looks up the method by its name string, so renaming BirdExitScreen would stop
            // this delayed call.
            Invoke("BirdExitScreen", 2);
        }
        else
        {
            BirdExitScreen();
            Invoke("CloseDialog", 1.5f);
        }
    }

    void Events_Set()
    {
        EventManager.AddListener("Scene_Paused",Event_Paused);
        this.objectButton.__pressed += Event_ReleasePackage;
    }

    void Events_Clear()
    {
        EventManager.RemoveListener("Scene_Paused",Event_Paused);
        this.objectButton.__pressed -= Event_ReleasePackage;
    }

    void Event_Paused(object pParam)
    {
        // pParam must be a boxed bool or this cast throws. Speed 0 freezes the animator and speed
        // 1 resumes normal playback.
        bool paused = (bool)pParam;
        if(StoreBirdAnimator != null)
        {
            if(paused)
            {
                StoreBirdAnimator.speed = 0;
            }
            else
            {
                StoreBirdAnimator.speed = 1;
            }
        }
    }
}
