/*
 * Runs the end-of-run panel on the map. Awake reads the run's distance, coins and pelts and the
 * player's totals. Once countDistance is set, Update counts the distance up over time, then after
 * a short wait the coins and pelts, then after another wait plays the out animation. Pressing skip
 * fast-forwards both counts, and the double-coins button plays a rewarded video that doubles the
 * run coins. Each delayed step goes through a Global.instance.Wait handle, which OnDestroy
 * cancels, and outAnimPlayed stops the several paths that call AnimateOut from running it twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapInfoPanelManager : MonoBehaviour
{
    public TMPro.TextMeshPro lastRunTF;
    public TMPro.TextMeshPro totalRunTF;
    public TMPro.TextMeshPro HUD_coinsTF;
    public TMPro.TextMeshPro HUD_peltTF;
    public TMPro.TextMeshPro Panel_coinsTF;
    public TMPro.TextMeshPro Panel_peltTF;

    public GameUIButtonScaleDown skipBtn;
    public GameUIButtonScaleDown doubleCoinsBtn;
    public GameUIButtonScaleDown buttonCoinStore;
    public GameUIButtonScaleDown buttonPremiumStore;

    public ParticleSystem distanceCountFinishedFX;
    public ParticleSystem coinCountFinishedFX;
    public ParticleSystem peltCountFinishedFX;

    /// <summary>
    /// These are rates in units per second; InitVariables divides the run totals by them to get the
    /// count durations.
    /// </summary>
    public float animateSpeedMetersPerSecond = 50f;
    public float animateSpeedCoinsPerSecond = 50f;

    public Animation anim;

    MapManager mapManager;

    float distanceLerpValue;
    float coinLerpValue;
    /// <summary>
    /// _time is shared by the distance count, the coin count and the skip, and is reset to zero
    /// before each one starts.
    /// </summary>
    float _time;
    float endTime;

    bool paused;

    float runDistance;
    float totalRunDistance;
    float totalRunDistanceBeforeCurrent;
    float distanceAnimationSpeed;

    float runCoins;
    float totalPlayerCoins;
    float runPelts;
    float totalPlayerPelt;

    float coinAniamationSpeed;

    bool outAnimPlayed;

    private AudioPlayer coinLoop;
    private AudioChannel coinChannel;

    private AudioPlayer playerAudio;
    private AudioChannel playerChannel;

    string everyPlayDescription = string.Empty;

    bool countDistance;
    bool countCoin;
    bool skipped;
    bool skipFinished;
    bool distanceFXSeen;

    bool coinsAdded;
    bool premiumAdded;

    /// <summary>
    /// Handles for pending delayed callbacks, kept so that OnDestroy and the double-coins button
    /// can cancel them.
    /// </summary>
    Global.WaitItem waitHandle_AnimateOut;
    Global.WaitItem waitHandle_AnimateOutComplete;
    Global.WaitItem waitHandle_DistanceCount;
    Global.WaitItem waitHandle_DistanceCount2;
    Global.WaitItem waitHandle_CoinCount;
    Global.WaitItem waitHandle_CoinCount2;
    Global.WaitItem waitHandle_Skip;
    Global.WaitItem waitHandle_Skip2;

    void Awake()
    {
        InitVariables();
        Init();
    }

    void Start()
    {
        Events_Set();

        UnityHelper.SetLayerRecursively(distanceCountFinishedFX.gameObject, 21);
        UnityHelper.SetLayerRecursively(coinCountFinishedFX.gameObject, 21);
        UnityHelper.SetLayerRecursively(peltCountFinishedFX.gameObject, 21);

        // Increments the shared counter once per panel created and reports the new total.
        Analytics.coinMltiplyDisplays += 1;
        Analytics.Submit_Event_WithoutValue("PLAY", "CoinMultiplyDisplayed", Analytics.coinMltiplyDisplays.ToString());

        coinChannel = GlobalReference.audio.GetChannel("COIN");
        playerChannel = GlobalReference.audio.GetChannel("SFX");

        // Each channel binds an audio player to this object; the stop methods later unbind these
        // players and set them to null.
        coinLoop = coinChannel.Bind(base.gameObject);
        playerAudio = playerChannel.Bind(base.gameObject);

        AudioPlayerClip clip = GlobalReference.audio.GetClip("COIN TOTAL COUNTER");
        coinLoop.Load(clip.clip, true, 1, 1, 0, 128, null);

        clip = GlobalReference.audio.GetClip("MAP PLAYER MOVING");
        playerAudio.Load(clip.clip, true, 1, 1, 0, 128, null);

		Analytics.Submit_Event_First_Occurence("ADVERTISING", "AdDisplayed_VideoLocation", "GameOver - Double_Your_Money", "AdDisplayed_VideoLocationGameOver - Double_Your_Money");
    }

    void Update()
    {        
        // Skip takes over while skipped is true. Once it finishes, skipFinished keeps the normal
        // counts from running again, even if a pending wait sets countDistance or countCoin.
        if (skipped) 
        {
            HandleSkip();
        }

        if (countDistance && skipFinished==false)
        {
            UpdateDistance();
        }

        if (countCoin && skipFinished==false)
        {
            UpdateCoins();
        }
	}

    void OnDestroy()
    {
        // Cancels every pending delayed callback so that none runs after this panel is gone.
        Global.instance.Wait_Remove(waitHandle_AnimateOut);
        Global.instance.Wait_Remove(waitHandle_DistanceCount);
        Global.instance.Wait_Remove(waitHandle_DistanceCount2);
        Global.instance.Wait_Remove(waitHandle_CoinCount);
        Global.instance.Wait_Remove(waitHandle_CoinCount2);
        Global.instance.Wait_Remove(waitHandle_Skip);
        Global.instance.Wait_Remove(waitHandle_Skip2);
        Global.instance.Wait_Remove(waitHandle_AnimateOutComplete);

        Events_Clear();

        StopCoinLoopFX();
        if (coinLoop != null)
        {
            coinLoop.Unbind();
            coinLoop = null;
        }
        if (playerAudio != null)
        {
            playerAudio.Unbind();
            playerAudio = null;
        }

        StopDistanceLoopFX();
    }

    void InitVariables()
    {
        // Looks for MapManager among the parent's children. If none is found it logs, pauses the
        // editor through Debug.Break, and later calls on mapManager fail.
        mapManager = base.transform.parent.GetComponentInChildren<MapManager>();
        if (mapManager == null)
        {
            Debug.Log(" parent Object doe not have a MapManager component!!!!! Crash is inevitable:)");
            Debug.Break();
        }

        distanceLerpValue = 0;
        coinLerpValue = 0;

        runDistance = GlobalReference.data.player.lastDistanceRun;
        totalRunDistance = GlobalReference.data.player.totalDistanceRun;
        // The total already includes this run, so subtracting gives the count's starting point: a
        // total of 5000 with a 1200 m run counts from 3800 to 5000.
        totalRunDistanceBeforeCurrent = totalRunDistance - runDistance;

        // Holds the count's duration in seconds: 1200 m at 50 m/s takes 24 s.
        distanceAnimationSpeed = runDistance / animateSpeedMetersPerSecond;

        totalPlayerCoins = GlobalReference.data.player.coins;
        totalPlayerPelt = GlobalReference.data.player.premiumCurrency;

        runCoins = PlayGlobal.level.coinsGathered;
        runPelts = PlayGlobal.level.premiumGathered;

        // Coins and pelts share this duration, which depends on coins only: 300 coins at 50 per
        // second take 6 s. With no coins it is zero, so the coin lerp value becomes infinite on
        // the first update and pelts jump straight to their final value.
        coinAniamationSpeed = runCoins / animateSpeedCoinsPerSecond;

        // Submits the run distance, truncated to whole meters, to the longest-run leaderboard as
        // soon as the panel wakes.
        GlobalReference.gameServices.Leaderboards_Set("LONGEST RUN", (int)runDistance, true);
    }

    public void Init()
    {
        doubleCoinsBtn.gameObject.SetActive(false);

        // After a game over that opens the map, or a finished bonus run, the counted fields start
        // from their pre-run values. The HUD currency fields are rewritten below either way, using
        // the player totals read in InitVariables.
        if (PlayGlobal.level.GetOpenMapAfterGameOver() || PlayGlobal.bonusLevelManager.bonusRunCompleted)
        {
            HUD_coinsTF.text = GlobalReference.data.player.coins.ToString("###,###,###,##0");
            HUD_peltTF.text = GlobalReference.data.player.premiumCurrency.ToString("###,###,###,##0");
            lastRunTF.text = "0M";
            totalRunTF.text = totalRunDistanceBeforeCurrent.ToString("0M");

            mapManager.player.SetGlobalDistanceTF(totalRunDistanceBeforeCurrent.ToString("0M"));

            Panel_coinsTF.text = "0";
            Panel_peltTF.text = "0";
        }
        
        HUD_coinsTF.text = totalPlayerCoins.ToString("0");
        HUD_peltTF.text = totalPlayerPelt.ToString("0");

        EventManager.Get("UI UPDATE CURRENCY").Call(false);
    }

    void UpdateDistance()
    {
        // A run under 1 m is not counted; coin counting starts half a second later.
        if (runDistance < 1)
        {
            waitHandle_DistanceCount = Global.instance.Wait(0.5f, () =>
            {
                countCoin = true;
                _time = 0;
            });

            countDistance = false;
        }
        else
        {
            _time += Time.deltaTime;

            // For example, a 24 s count at 12 s gives 0.5, which shows 600M for the last run and
            // 4400M in total with the figures above.
            distanceLerpValue = _time / distanceAnimationSpeed;

            if (distanceLerpValue <= 1)
            {
                totalRunTF.text = Mathf.Lerp(totalRunDistanceBeforeCurrent, totalRunDistance, distanceLerpValue).ToString("0M");
                mapManager.player.SetGlobalDistanceTF(Mathf.Lerp(totalRunDistanceBeforeCurrent, totalRunDistance, distanceLerpValue).ToString("0M"));

                lastRunTF.text = Mathf.Lerp(0, runDistance, distanceLerpValue).ToString("0M");


                // Also passes the fraction to mapManager; PlayDistanceSound raises the loop's
                // pitch from 1 toward 2 as the fraction grows.
                mapManager.SetLerpValue(distanceLerpValue);

                PlayDistanceSound(distanceLerpValue);
            }
            else
            {
                // Past 1 the exact totals are written, since the last lerp frame can stop short of
                // them.
                totalRunTF.text = totalRunDistance.ToString("0M");
                lastRunTF.text = runDistance.ToString("0M");
                mapManager.player.SetGlobalDistanceTF(totalRunDistance.ToString("0M"));

                StopDistanceLoopFX();

                countDistance = false;

                distanceFXSeen = true;
                distanceCountFinishedFX.Play();
                GlobalReference.audio.PlayClip("GAME OVER DISTANCE SUCCESS", "SFX");

                // The coin count starts one second after the distance count finishes, unless skip
                // was pressed in the meantime, and _time restarts for it.
                waitHandle_DistanceCount2 = Global.instance.Wait(1, () =>
                {
                    if (skipped == false)
                    {
                        countCoin = true;
                        _time = 0;
                    }
                });
            }
        }
    }

    void UpdateCoins()
    {
        // With neither coins nor pelts, nothing is counted and the panel animates out after one
        // second.
        if (runCoins < 1 && runPelts < 1)
        {
            waitHandle_CoinCount = Global.instance.Wait(1f, () =>
            {
                AnimateOut();
            });

            countCoin = false;
        }
        else
        {
            _time += Time.deltaTime;
            coinLerpValue = _time / coinAniamationSpeed;

            if (coinLerpValue <= 1)
            {
                PlayCoinLoopSFX();

                if (runCoins > 0)
                {
                    Panel_coinsTF.text = Mathf.Lerp(0, runCoins, coinLerpValue).ToString("###,###,###,##0");
                }
                else
                {
                    Panel_coinsTF.text = "0";
                }

                if (runPelts > 0)
                {
                    Panel_peltTF.text = Mathf.Lerp(0, runPelts, coinLerpValue).ToString("###,###,###,##0");
                }
                else
                {
                    Panel_peltTF.text = "0";
                }
            }
            else
            {
                Panel_coinsTF.text = runCoins.ToString("0");

                Panel_peltTF.text = runPelts.ToString("0");

                countCoin = false;
                StopCoinLoopFX();

                if (runCoins > 0)
                {
                    coinCountFinishedFX.Play();
                }

                if (runPelts > 0)
                {
                    peltCountFinishedFX.Play();
                }
                GlobalReference.audio.PlayClip("GAME OVER CURRENCY SUCCESS", "SFX");

                // The double-coins offer appears only when coins were earned. The panel animates
                // out after four seconds unless the offer cancels that wait.
                doubleCoinsBtn.gameObject.SetActive(runCoins > 0);
                GlobalReference.audio.PlayClip("GAME OVER DOUBLE APPEAR", "SFX");

                waitHandle_CoinCount2 = Global.instance.Wait(4, () =>
                {
                    AnimateOut();
                });
            }
        }
    }

    void PlayCoinLoopSFX()
    {
        // Starts the loop only when it is not already playing, so calling this every frame does
        // not restart the sound.
        if(coinLoop.playing == false)
        {
            coinLoop.Play(0.0f);
        }
    }

    void StopCoinLoopFX()
    {
        if (coinLoop != null)
        {
            coinLoop.Unbind();
            coinLoop = null;
        }
    }

    void PlayDistanceSound(float xPitchMultiplier)
    {
        if (playerAudio.playing == false)
        {
            playerAudio.Play(0);
        }
        else if (playerAudio.playing == true)
        {
            // While the loop plays, pitch is the lerp value plus 1, so 0.5 gives 1.5.
            playerAudio.pitch = xPitchMultiplier + 1;
        }
    }

    void StopDistanceLoopFX()
    {
        if (playerAudio != null)
        {
            playerAudio.Unbind();
            playerAudio = null;
        }
    }

    void HandleSkip()
    {
        _time += Time.deltaTime;

        // _time restarts at zero on skip and keeps growing, so the step added each frame grows
        // too. At 60 fps the values gain about 0.08, 0.17, 0.25, 0.33 and 0.42, passing 1 within
        // five frames even from zero; progress from the normal count carries over.
        distanceLerpValue += _time * 5;
        coinLerpValue += _time * 5;


        // A finished or near-zero distance goes straight to FinishDistaceSkip, which then repeats
        // each frame until the coin part ends; distanceFXSeen limits the burst to one.
        if (distanceLerpValue <= 1 && runDistance > 1)
        {
            totalRunTF.text = Mathf.Lerp(totalRunDistanceBeforeCurrent, totalRunDistance, distanceLerpValue).ToString("0M");
            mapManager.player.SetGlobalDistanceTF(Mathf.Lerp(totalRunDistanceBeforeCurrent, totalRunDistance, distanceLerpValue).ToString("0M"));

            lastRunTF.text = Mathf.Lerp(0, runDistance, distanceLerpValue).ToString("0M");
        
            PlayDistanceSound(distanceLerpValue);
        }
        else
        {
            FinishDistaceSkip();
        }

        if (coinLerpValue < 1)
        {
            if (runCoins > 0)
            {
                Panel_coinsTF.text = Mathf.Lerp(0, runCoins, coinLerpValue).ToString("###,###,###,##0");

                PlayCoinLoopSFX();
            }
            else
            {
                Panel_coinsTF.text = "0";
            }

            if (runPelts > 0)
            {
                Panel_peltTF.text = Mathf.Lerp(0, runPelts, coinLerpValue).ToString("###,###,###,##0");
            }
            else
            {
                Panel_peltTF.text = "0";
            }
        }
        else
        {
            FinishDistaceSkip();

            if (runCoins > 0)
            {
                coinCountFinishedFX.Play();
                Panel_coinsTF.text = runCoins.ToString("0");
            }

            if (runPelts > 0)
            {
                peltCountFinishedFX.Play();
                Panel_peltTF.text = runPelts.ToString("0");
            }

            // These flags end the skip for good; Event_Skip has already unsubscribed, so skip
            // cannot start again.
            skipped = false;
            skipFinished = true;

            StopCoinLoopFX();
            GlobalReference.audio.PlayClip("GAME OVER CURRENCY SUCCESS", "SFX");

            // With coins, the double-coins offer shows and the panel leaves after four seconds;
            // without coins, it leaves after one second.
            if (runCoins > 0)
            {
                Panel_coinsTF.text = runCoins.ToString("0");
                
                coinCountFinishedFX.Play();



                doubleCoinsBtn.gameObject.SetActive(true);
                GlobalReference.audio.PlayClip("GAME OVER DOUBLE APPEAR", "SFX");

                 waitHandle_Skip = Global.instance.Wait(4, () =>
                {
                    AnimateOut();
                });
            }
            else
            {
                doubleCoinsBtn.gameObject.SetActive(false);
                waitHandle_Skip2 = Global.instance.Wait(1, () =>
                {
                    AnimateOut();
                });
            }
        }
    }

    void FinishDistaceSkip()
    {
        StopDistanceLoopFX();

        if (distanceFXSeen == false)
        {
            distanceCountFinishedFX.Play();
            distanceFXSeen = true;
        }

        totalRunTF.text = totalRunDistance.ToString("0M");
        lastRunTF.text = runDistance.ToString("0M");
        mapManager.player.SetGlobalDistanceTF(totalRunDistance.ToString("0M"));

        mapManager.SetLerpValue(1);
    }

    void AnimateOut()
    {
        // Several waits can lead here: the coin finish, the skip finish, the empty-count path and
        // the video callback. outAnimPlayed lets only the first of them through.
        if (GetComponent<Animation>().IsPlaying("Map Animation Info Panel Out") == false && outAnimPlayed == false)
        {
            outAnimPlayed = true;
            GetComponent<Animation>().Play("Map Animation Info Panel Out");
            GlobalReference.audio.PlayClip("GAME OVER OUT", "SFX");

            SubmitEveryPlayStats((int)runDistance, (int)runCoins, (int)runPelts);

            Analytics.totalCoins = (int)runCoins;
            Analytics.SubmitRunCoinCounts();


            StopEveryplayRecording();

            anim.Play("Map Animation UI IN");

            // Only players who have already seen the reward costume dialog get mapManager.Rate
            // here.
            if (GlobalReference.data.player.rewardCostumeDialogShown)
            {
                mapManager.Rate();
            }

            // mapManager is checked again because the callback runs one second later.
            waitHandle_AnimateOutComplete = Global.instance.Wait(1, () =>
            {
                if (mapManager != null)
                {
                    mapManager.PlayerAnimationComplete();
                }
            });

            StopDistanceLoopFX();
        }
    }

    void SubmitEveryPlayStats(int pDistance, int pCoins, int pPelts)
    {
        everyPlayDescription = string.Empty;
        Dictionary<string, object> data = new Dictionary<string, object>();

        Everyplay.SetMetadata("distance", pDistance);
        Everyplay.SetMetadata("coins", pCoins);
        Everyplay.SetMetadata("pelts", pPelts);

        // A run with no distance but some coins is described as a bonus run. Everything else,
        // including zero distance with zero coins, is described as a run of that many meters.
        if (pDistance <= 0 && pCoins > 0)
        {
            everyPlayDescription = "I collected " + pCoins.ToString() + " coins in a bonus run";
        }
        else
        {
            everyPlayDescription = " I ran " + pDistance.ToString() + " meters ";
        }


		if (pCoins >= 0) 
		{
			float mult = GlobalReference.multiplierManager.GetCoinMultiplier();
			Analytics.Submit_Event_WithValue("PLAY", "Game Coins", pCoins, mult.ToString());
		}

		Analytics.Submit_Event_WithValue("ECONOMY", "SourceHard_RunTotal", pPelts, GlobalReference.data.player.launchCount.ToString());

        Everyplay.SetMetadata("modeDescription", everyPlayDescription);
        Everyplay.SetMetadata(data);
    }

    void StopEveryplayRecording()
    {
        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }
    }

    void AnimateInCompete()
    {
        // Setting countDistance starts the distance count in Update, which then drives the rest of
        // the sequence.
        countDistance = true;
    }

    #region Events

    void Events_Set()
    {
        skipBtn.__pressed += Event_Skip;
        doubleCoinsBtn.__pressed += Event_Double_Coins;
        EventManager.AddListener("Scene_Paused", Event_Paused);
    }

    void Events_Clear()
    {
        doubleCoinsBtn.__pressed -= Event_Double_Coins;
        skipBtn.__pressed -= Event_Skip;
        EventManager.RemoveListener("Scene_Paused", Event_Paused);
    }

    void Event_Skip(GameObject pCaller)
    {
        skipped = true;
        // Unsubscribes at once, so skip runs only once per panel. Stopping both counters hands
        // control to HandleSkip, with _time starting from zero.
        skipBtn.__pressed -= Event_Skip;

        countCoin = countDistance = false;
        _time = 0;
    }

    void Event_Double_Coins(GameObject pCaller)
    {
        // Cancels the pending out animation from the coin finish or skip finish, so the panel
        // stays up while the video plays; the video callback schedules its own.
        if (waitHandle_Skip != null)
        {
            Global.instance.Wait_Remove(waitHandle_Skip);
        }
        if (waitHandle_CoinCount2 != null)
        {
            Global.instance.Wait_Remove(waitHandle_CoinCount2);
        }

        GlobalReference.videoAds.ShowVideo(VideoAdManager.AdType.Reward, Event_VideoAd_Completed);

        Analytics.Submit_Event_WithValue("ECONOMY", "Source_Soft", (int)runCoins, "awardVideoCoins");
        Analytics.Submit_Event_WithValue("ECONOMY", "Source_Soft", (int)runCoins, "award Coin Mulitply");

        Analytics.coinmultiplySelections++;
        Analytics.Submit_Event_WithValue("PLAY", "CoinMultiplySelected", (int)runCoins, GlobalReference.data.player.launchCount.ToString());

        if (Everyplay.IsRecording())
        {
            Everyplay.PauseRecording();
        }
    }

    void Event_VideoAd_Completed(bool pSuccess)
    {
        if (Everyplay.IsRecording() == false)
        {
            Everyplay.ResumeRecording();
        }

        if (pSuccess)
        {
            doubleCoinsBtn.gameObject.SetActive(false);
            coinCountFinishedFX.Play();

            // Doubles the amount shown on the panel but adds only half of it, the original run
            // coins, to the player's saved coins: 300 becomes 600 on the panel and the player
            // gains 300.
            runCoins = runCoins + runCoins;
            Panel_coinsTF.text = runCoins.ToString("###,###,###,##0");
            GlobalReference.data.player.coins += runCoins / 2;
            GlobalReference.data.Save();

            HUD_coinsTF.text = Mathf.Floor(GlobalReference.data.player.coins).ToString("###,###,###,##0");

            Analytics.Submit_Event_LifeTime_Value("ADVERTISING", "AdDisplayed_Lifetime_Video", (0).ToString(), string.Empty, 0, true);
            Analytics.Submit_Event_WithValue("ADVERTISING", "AdDisplayed_Video", 1, Analytics.videoViewsCompletedDuringRun.ToString());
            
			Analytics.Submit_Event_First_Occurence("ADVERTISING", "AdCompleted_VideoLocation", "GameOver - Double_Your_Money", "AdCompleted_VideoLocationGameOver - Double_Your_Money");
        }
        else
        {
            PlayGlobal.dialogs.Open("VIDEO UNAVAILABLE");
        }

        // Scheduled on success and failure alike, so the panel always animates out 1.5 s after
        // this callback.
        waitHandle_AnimateOut = Global.instance.Wait(1.5f, () =>
        {
            AnimateOut();
        });
    }

    void Event_Paused(object pParam)
    {
        paused = (bool)pParam;
    }

    void Animation_Out_Completed()
    {
        // Opens the reward-video dialog only when the reward costume dialog has not been shown;
        // AnimateOut calls Rate only in the opposite case.
        if (!GlobalReference.data.player.rewardCostumeDialogShown)
        {   
            GlobalReference.dialogs.Open("REWARD VIDEO INCENTIVE");
        }
    }

    #endregion
}
