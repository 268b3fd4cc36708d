/*
 * Serializable save record for one player: currencies, counters, tutorial and reward flags, owned
 * characters and costumes, store inventory and return-incentive state. Most methods change a few
 * fields and then call GlobalReference.data.Save, so each change is persisted as soon as it
 * happens. The methods also read shared game data through GlobalReference, such as the character
 * catalogue, run distances and incentive definitions. The distance, incentive and rate-prompt
 * methods only work correctly when called in the order their state expects.
 */
using UnityEngine;

using Prime31;
using System.Collections.Generic;

[System.Serializable]
public class DataPlayer
{
    public int launchCount;

    public string device;
    public string uid;
    public string email;
    public string firstName;
    public string lastName;
    public bool hasDetails;

    public const float DEFAULT_VOLUME_FX = 1.0f;
    public const float DEFAULT_VOLUME_MUSIC = 1.0f;
    public float volumeFX;
    public float volumeMusic;

    /// <summary>
    /// Counts calls to ShouldGiveReward since the last reward, and goes back to zero on reaching
    /// REWARDTHRESHOLD.
    /// </summary>
    public int rewardCounter;
    private const int INTERSTITIALTHRESHOLD = 4;
    private const int REWARDTHRESHOLD = 10;

    public float totalDistanceRun;
    public float lastDistanceRun;
    public float coins;
    public int premiumCurrency;

    public int deathCount;

    public int objectivesCompleted;

    public bool firstPlaythrough;

    public bool isMale;

    public bool underwaterTutorialComplete;
    public bool gameIntroTutorialComplete;

    public bool completedFirstRun;
    public bool rewardCostumeCollected;
    public bool rewardCostumeDialogShown;
    public bool rewardCostumeAvailable;
    public int rewardsEarned;
    public int rewardsCollected;
    public int lifeTimeRewardViews;

    public bool promptedToJoinGooglePlay;
    public bool authorizedGooglePlay;

    public List<DataPlayerInventory> inventory = new List<DataPlayerInventory>();
    public List<DataPlayerObjective> objectives = new List<DataPlayerObjective>();

    public List<DataPlayerCharacter> characters = new List<DataPlayerCharacter>();

    public int achievement_Dive_Count;
    public int achievement_Collected_Bird_Count;
    public int achievement_Collected_Fish_Count;
    public int achievement_Run_Meters_Count;
    public int achievement_Jump_Count;

    public List<DataLevelUnlockRewards> rewards = new List<DataLevelUnlockRewards>();
    public bool level1RewardAvailable;
    public bool level2RewardAvailable;
    public bool level3RewardAvailable;

    public bool returningUser;
    /// <summary>
    /// -1 means no incentive has been chosen yet. Both scanning methods start at this index plus
    /// one, so incentives at or below it are never picked or scheduled again.
    /// </summary>
    public int returnInsentiveIndex = -1;
    /// <summary>
    /// The index last shown by ReturnInsentives_Show. Comparing it with returnInsentiveIndex stops
    /// the same incentive dialog from opening twice.
    /// </summary>
    public int returnInsentivePreviousIndex = -1;
    public int adsInterstitialCount;

    /// <summary>
    /// Number of times the rate prompt has been opened. RateTheGame_OpenMarketplace sets it to
    /// RATETHEGAME_MAX, which blocks any further prompts.
    /// </summary>
    public int rateTheGameShow;
    public const int RATETHEGAME_MAX = 2;
    public const float RATETHEGAME_DISTANCE = 300.0f;

    public string coin;
    public string air;
    public string boot;

    /// <summary>
    /// UTC file time, counted in 100-nanosecond ticks, stored when ReturnInsentives_Set runs.
    /// ReturnInsentives_Calculate measures the player's absence from this value.
    /// </summary>
    public long returnInsentiveExitTime;

    public int LevelRewardIndex;

    public DataPlayer()
    {
    }

    public void Event_Launch()
    {
        launchCount++;
        GlobalReference.data.Save();
    }

    /// <summary>
    /// Resets the record to a fresh profile: the current device name, a new unique id, 500 coins,
    /// default volumes, cleared flags and the two starting characters, each owning one costume.
    /// </summary>
    public void SetDefaults()
    {
        device = SystemInfo.deviceName;
        uid = MathHelper.UniqueID();

        launchCount = 0;

        rewardCounter = 0;
        totalDistanceRun = 0;
        coins = 500.0f;
        premiumCurrency = 0;

        deathCount = 0;

        firstPlaythrough = true;
        isMale = false;

        rateTheGameShow = 0;

        hasDetails = false;

        adsInterstitialCount = 0;

        rewardsEarned = 0;
        rewardsCollected = 0;
        lifeTimeRewardViews = 0;

        promptedToJoinGooglePlay = false;
        authorizedGooglePlay = false;

        rewardCostumeCollected = false;
        rewardCostumeDialogShown = false;
        rewardCostumeAvailable = false;

        level1RewardAvailable = false;
        level2RewardAvailable = false;
        level3RewardAvailable = false;

        returningUser = false;

        volumeFX = DEFAULT_VOLUME_FX;
        volumeMusic = DEFAULT_VOLUME_MUSIC;
        returnInsentiveExitTime = 0;

        returnInsentiveIndex = -1;
        returnInsentivePreviousIndex = -1;

        characters = new List<DataPlayerCharacter>(new DataPlayerCharacter[]{
            new DataPlayerCharacter("Character_Lumberjack", new string[]{"lumberjack_costume_00"}),
            new DataPlayerCharacter("Character_LumberjackGirl", new string[]{"lumberjack_girl_costume_00"})
        });

        // Appends three new level-unlock reward entries to the existing list instead of replacing
        // it.
        DataLevelUnlockRewards reward = new DataLevelUnlockRewards();
        rewards.Add(reward);
        reward = new DataLevelUnlockRewards();
        rewards.Add(reward);
        reward = new DataLevelUnlockRewards();
        rewards.Add(reward);
    }

    public void Integrify()
    {
    }

    /// <summary>
    /// Increments the counter and returns true on every tenth call. For example, a counter at 9
    /// becomes 10, reaches REWARDTHRESHOLD, resets to 0 and returns true.
    /// </summary>
    public bool ShouldGiveReward()
    {
        rewardCounter++;
        bool giveReward;
        if (rewardCounter >= REWARDTHRESHOLD)
        {
            rewardCounter = 0;
            giveReward = true;
        }
        else
        {
            giveReward = false;
        }

        // Saves on every call, so the counter's progress is kept even when no reward is given.
        GlobalReference.data.Save();

        return giveReward;
    }
   

    // Run / Distance

    public void UpdateDeathCount()
    {
        deathCount++;
    }

    public void UpdateTotalDistance()
    {
        // Adds this frame's elapsed time, scaled by the score multiplier and the current distance
        // multiplier. UpdateDistance later overwrites this total with the sum of the stored
        // per-character distances.
        totalDistanceRun += Time.deltaTime * PlayLevel.SCOREMULTIPLIER * GlobalReference.multiplierManager.GetDistanceMultiplier();
    }
    public void UpdateTotalDistance(int pDistance)
    {
        // Adds the distance to every run-distance entry whose type matches the current character,
        // then recomputes the total from all entries.
        for (int i = 0; i < GlobalReference.data.runDistances.runDistance.Count; i++)
        {
            if (GlobalReference.data.runDistances.runDistance[i].type == PlayGlobal.characterManager.character.type)
            {
                GlobalReference.data.runDistances.runDistance[i].distanceRun += pDistance;
            }
        }
        UpdateDistance();
    }

    private void UpdateDistance()
    {
        // Sums every character's stored distance. For example, entries of 100 and 250 give a total
        // of 350, which replaces totalDistanceRun.
        int index;
        int total = 0;

        for (index = 0; index < GlobalReference.data.runDistances.runDistance.Count; index++)
        {
            total += GlobalReference.data.runDistances.runDistance[index].distanceRun;
        }
        totalDistanceRun = total;

        // The rounded total is posted as the high score only while a Facebook session is valid.
        if (FacebookCombo.isSessionValid())
        {
            FaceBookScorePostManager.instance.SetUserHighScore(Mathf.RoundToInt(totalDistanceRun));
        }
    }

    public void Purchased(DataStoreItem pItem)
    {
        PurchaseItem(pItem.uid);
    }

    public void SetDetails(string pEmail, string pFirstName, string pLastName)
    {
        // Details are accepted only once. The email must merely contain an "@" and a ".", and
        // later calls are ignored after hasDetails is set.
        if (!hasDetails && pEmail.Contains("@") && pEmail.Contains("."))
        {
            email = pEmail;
            firstName = pFirstName;
            lastName = pLastName;

            hasDetails = true;

            // Saving before the subscribe call means the details are already persisted whatever
            // that call does.
            GlobalReference.data.Save();

            GlobalReference.game.MailChimp_Subscribe(firstName, lastName, email);
        }
    }

    // Characters-Costumes

    public void Characters_ParseLegacy(ref DataPlayer pPlayer, DataCharacters pChars)
    {
        // Merges ownership from the legacy character data into pPlayer. Each owned legacy
        // character is found or created, then each owned costume missing from it is appended. A
        // null pChars does nothing.
        if (pChars != null)
        {
            for (int i = 0; i < pChars.characters.Count; i++)
            {
                if (pChars.characters[i].owned)
                {
                    DataPlayerCharacter playerCharacter = pPlayer.characters.Find(oFind => { return oFind.uid == pChars.characters[i].uid; });
                    // Characters_Add builds a missing entry from the global catalogue, with that
                    // character's default costume already owned.
                    if (playerCharacter == null) playerCharacter = pPlayer.Characters_Add(pChars.characters[i].uid);

                    for (int j = 0; j < pChars.characters[i].costumes.Count; j++)
                    {
                        Debug.Log(">>> " + pChars.characters[i].costumes[j].owned + " : " + pChars.characters[i].costumes[j].uid);

                        if (pChars.characters[i].costumes[j].owned)
                        {
                            // The Contains check keeps costume ids unique within a character, even
                            // when the legacy data lists one twice.
                            if (!playerCharacter.costumes.Contains(pChars.characters[i].costumes[j].uid))
                            {
                                playerCharacter.costumes.Add(pChars.characters[i].costumes[j].uid);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when the named character owns the costume.
    /// </summary>
    public bool Characters_HasCostume(string pCharacterUID, string pCostumeUID)
    {
        return characters.Find(oFind => { return oFind.uid == pCharacterUID && oFind.costumes.Contains(pCostumeUID); }) != null;
    }
    /// <summary>
    /// True when any character owns the costume.
    /// </summary>
    public bool Characters_HasCostume(string pCostumeUID)
    {
        return characters.Find(oFind => { return oFind.costumes.Contains(pCostumeUID); }) != null;
    }

    /// <summary>
    /// Returns the existing entry when the character is already owned. Otherwise it creates one
    /// with the catalogue's default costume. It returns null when the character is neither owned
    /// nor in the catalogue.
    /// </summary>
    public DataPlayerCharacter Characters_Add(string pCharacterUID)
    {
        DataCharacter character = GlobalReference.data.characters.characters.Find(oFind => { return oFind.uid == pCharacterUID; });
        DataPlayerCharacter playerCharacter = characters.Find(oFind => { return oFind.uid == pCharacterUID; });

        if (playerCharacter == null && character != null)
        {
            playerCharacter = new DataPlayerCharacter(character.uid, new string[] { character.costumeDefault });
            characters.Add(playerCharacter);
        }

        return playerCharacter;
    }
    public void Characters_AddCostume(string pCharacterUID, string pCostumeUID)
    {
        // Looks the character up on the global player record, not on this instance. Unknown
        // characters and costumes already owned are ignored.
        DataPlayerCharacter playerCharacter = GlobalReference.data.player.characters.Find(oFind => { return oFind.uid == pCharacterUID; });

        if (playerCharacter != null && !playerCharacter.costumes.Contains(pCostumeUID))
        {
            playerCharacter.costumes.Add(pCostumeUID);
        }
    }

    public void PurchaseItem(string pUID)
    {
        // Adds the item only if no inventory entry has the same uid. It saves in both cases.
        if (inventory.FindIndex(oFind => { return oFind.uid == pUID; } )< 0)
        {
            inventory.Add(new DataPlayerInventory(pUID));
        }
        else
        {
            Debug.Log("Item is already owned");
        }
        GlobalReference.data.Save();
    }

    /// <summary>
    /// Linear scan that returns true on the first inventory entry whose uid matches.
    /// </summary>
    public bool FindPurchased(string pUID)
    {
        bool index = false;

        for (int i = 0; i < inventory.Count; i++)
        {
            if (pUID == inventory[i].uid)
            {
                index = true;
                return index;
            }
        }

        return index;
    }

    public void RateTheGame()
    {
        // Opens the rate dialog at most RATETHEGAME_MAX times, counting each showing. A negative
        // counter also suppresses it.
        if (rateTheGameShow >= 0 && rateTheGameShow < RATETHEGAME_MAX)
        {
            GlobalReference.dialogs.Open("RATE");
            rateTheGameShow++;
            GlobalReference.data.Save();
        }
    }

    public void RateTheGame_OpenMarketplace()
    {
        Application.OpenURL(GlobalReference.purchases.GetMarketplaceURL());

        // Setting the counter to the maximum ensures RateTheGame never prompts again after the
        // player visits the store.
        rateTheGameShow = RATETHEGAME_MAX;

        GlobalReference.data.Save();
    }

    // Return Insentives

    public void ReturnInsentives_Set()
    {
        // Stores the exit time, then replaces all pending local notifications with one for each
        // incentive after the current index. Each notification uses the incentive's start time as
        // its delay.
        returnInsentiveExitTime = System.DateTime.UtcNow.ToFileTimeUtc();
        GlobalReference.data.Save();

        // Set Notifications

        NativeToolkit.ClearAllLocalNotifications();

        for (int i = returnInsentiveIndex + 1; i < GlobalReference.data.returnInsentives.Count; i++)
        {
            string message = "";
            DataReturnInsentive insentive = GlobalReference.data.returnInsentives[i];
            message = insentive.notificationDescription;

            if (insentive.offerDuration > 0)
            {
                // For example, with a start of 60 and a duration of 120, the message shows a local
                // time 180 minutes from now.
                System.DateTime offerEnd = System.DateTime.Now;
                offerEnd = offerEnd.AddMinutes(insentive.offerStartTime + insentive.offerDuration);
                message += "\nOffer ends on " + offerEnd.ToString("dd MMM HH:mm:ss");
            }

            // The notification id is a random integer from 1 to 9998, because Unity's integer
            // Random.Range excludes its maximum.
            NativeToolkit.ScheduleLocalNotification(
                insentive.notificationTitle,
                message,
                UnityEngine.Random.Range(1, 9999),
                insentive.offerStartTime,
                "default_sound",
                false,
                "ic_notification",
                "ic_notification_large"
            );
        }
    }

    public void ReturnInsentives_Calculate()
    {
        int index;
        DataReturnInsentive data;

        // File-time ticks divided by 600,000,000 (ticks per minute) give the minutes away. For
        // example, 72,000,000,000 ticks give 120 minutes.
        float pTimeGamePlayed = System.DateTime.UtcNow.ToFileTimeUtc() - returnInsentiveExitTime;
        pTimeGamePlayed = pTimeGamePlayed / (10000000 * 60);

        // Clears pending notifications, since the player has returned.
        NativeToolkit.ClearAllLocalNotifications();

        for (index = returnInsentiveIndex + 1; index < GlobalReference.data.returnInsentives.Count; index++)
        {
            data = GlobalReference.data.returnInsentives[index];

            // Picks the highest-indexed incentive whose window contains the time away. A duration
            // of zero or less never expires. For example, with incentives at 60 minutes (no
            // expiry) and 1440 minutes (lasting 60), 120 minutes away picks the first and 1450
            // minutes picks the second.
            if (pTimeGamePlayed >= data.offerStartTime)
            {
                if (data.offerDuration <= 0 || (data.offerDuration > 0 && pTimeGamePlayed <= (data.offerStartTime + data.offerDuration)))
                {
                    returnInsentiveIndex = index;
                }
            }
        }
    }

    public void ReturnInsentives_Show()
    {
        // Opens the dialog only when a different incentive has been chosen since the last showing.
        // It records the index first, so the same incentive is not shown again.
        if (returnInsentivePreviousIndex != returnInsentiveIndex)
        {
            returnInsentivePreviousIndex = returnInsentiveIndex;
            GlobalDialog_ReturnInsentive dialog = GlobalReference.dialogs.Open("REWARD INSENTIVE") as GlobalDialog_ReturnInsentive;

            dialog.Set(GlobalReference.data.returnInsentives[returnInsentiveIndex]);
        }
    }

    public void ReturnInsentives_Collect(DataReturnInsentive pData)
    {
        switch (pData.rewardType)
        {
            case DataReturnInsentive.RewardType.Coins:

                // rewardValue must parse as a float for coins and as an int for premium currency,
                // otherwise Parse throws a FormatException. The UI refresh is raised with true.
                coins += float.Parse(pData.rewardValue);
                EventManager.Get("UI UPDATE CURRENCY").Call(true);

                break;
            case DataReturnInsentive.RewardType.Premium:

                premiumCurrency += int.Parse(pData.rewardValue);
                EventManager.Get("UI UPDATE CURRENCY").Call(true);

                break;
            case DataReturnInsentive.RewardType.Costume:

                Debug.Log("NOT IMPLIMENTED YET!");

                break;
            default: break;
        }
        // Saves after every reward type, including those that grant nothing.
        GlobalReference.data.Save();
    }
}
