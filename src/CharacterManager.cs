/*
 * Owns the single playable character. It loads the character's prefab from Resources, either at
 * once or asynchronously behind a loading dialog, parents it under this object, sets its costume
 * through an animator integer and saves the character and costume indices in PlayerPrefs. It also
 * tracks up to two attached fish. Each change to that list recomputes the level's maximum gravity
 * from the value captured at Start plus per-fish and slime modifiers. The asynchronous path spans
 * frames: the request starts when the dialog opens, Update polls it, and
 * LoadCharacterAsync_Completed swaps the character and then runs the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    public enum Type
    {
        Jack,
        Jane,
            Beaver,
            Sasquatch
    }

    private const string PATH = "Character/";
    private const string CHARACTERINDEX = "CHARACTER INDEX";
    private const string COSTUMEINDEX = "COSTUME INDEX";

    [HideInInspector]
    public Character character;
    [HideInInspector]
    public List<Fish> attachedFish;
    private Action<bool, int> __callback;
    private AudioPlayer snapperDetach;
    private float originalGravity;
    [HideInInspector]
    public int costumeIndex = 0;
    [HideInInspector]
    public int characterIndex = 0;
    private PlayDialogs_LoadingAsset asyncLoadDialog;
    private bool asyncLoading;
    private ResourceRequest asyncLoadHandle;
    private int asyncLoadCostumeIndex = -1;
    private Action __asyncLoadCompleted;

    private void Awake()
    {
        // Registered globally here; other classes reach the character and fish list through
        // PlayGlobal.characterManager.
        PlayGlobal.characterManager = this;
    }

    private void Start()
    {
        // Baseline for both AdjustMaxGravity and ResetGravity, so every later gravityMax is
        // relative to the value the level had at Start.
        originalGravity = PlayGlobal.level.gravityMax;
    }

    private void Update()
    {
        LoadCharacterAsync_Update();
    }

    public void LoadCharacter(int pIndex)
    {
        characterIndex = pIndex;

        ClearCharacter();

        // Synchronous path: the prefab name comes from the character data entry at pIndex, and the
        // costume is reset to 0 below.
        var characterAsset = Resources.Load(PATH + GlobalReference.data.characters.characters[pIndex].resourceGame) as GameObject;
        // The Character component may sit on a child of the prefab root, so it is searched for in
        // children; ClearCharacter destroys that component's GameObject.
        character = Instantiate(characterAsset).GetComponentInChildren<Character>();

        character.transform.parent                = transform;
        // AddFish reads this local y: any value above 0 means a fish attaches mid-air.
        character.transform.localPosition = Vector3.zero;

        costumeIndex = 0;

        SetCharacterCostume(costumeIndex);
    }

    /// <summary>
    /// Stores the indices and callback, then opens the loading dialog; asyncLoadHandle stays null
    /// until the dialog reports it has opened, so Update does nothing before then.
    /// </summary>
    public void LoadCharacterAsync(int pCharacterIndex, int pCostumeIndex, Action pCompleted = null)
    {
        characterIndex = pCharacterIndex;
        asyncLoadCostumeIndex = pCostumeIndex;

        __asyncLoadCompleted = pCompleted;

        asyncLoadDialog = PlayGlobal.dialogs.Open("LOADING ASSET") as PlayDialogs_LoadingAsset;

        asyncLoadDialog.__opened += delegate ()
        {
            asyncLoadHandle = Resources.LoadAsync(PATH + GlobalReference.data.characters.characters[characterIndex].resourceGame);
        };

        Analytics.characterName = GlobalReference.data.characters.characters[characterIndex].name;

        asyncLoading = true;
    }

    public void LoadCharacterAsync_Update()
    {
        // The handle is null until the dialog opens, and asyncLoading is cleared on completion, so
        // a finished load is handled once.
        if (asyncLoading && asyncLoadHandle != null && asyncLoadHandle.isDone)
        {
            LoadCharacterAsync_Completed();
        }
    }

    public void LoadCharacterAsync_Completed()
    {
        // Cleared first so the next Update cannot complete the same load again.
        asyncLoading = false;

        if (asyncLoadDialog)
        {
            asyncLoadDialog.Close();

            asyncLoadDialog.__closed += () => { asyncLoadDialog = null; };
        }

        ClearCharacter();

        var characterAsset = asyncLoadHandle.asset as GameObject;
        character = Instantiate(characterAsset).GetComponentInChildren<Character>();

        character.transform.parent                = transform;
        character.transform.localPosition = Vector3.zero;

        // Unlike LoadCharacter, the costume requested by the caller is applied instead of 0.
        SetCharacterCostume(asyncLoadCostumeIndex);

        // The handle is cleared before the callback, which runs last, after the new character and
        // costume are in place.
        asyncLoadHandle = null;

        Resources.UnloadUnusedAssets();

        if (__asyncLoadCompleted != null)
        {
            __asyncLoadCompleted();   
        }
    }

    private void ClearCharacter()
    {
        if (character != null)
        {
            Destroy(character.gameObject);
        }
    }

    public void SetCharacterCostume(int pCostumeIndex)
    {
        ResetCharacterCostume();

        costumeIndex = pCostumeIndex;

        // costumeIndex is stored first, so Save writes the value just applied.
        character.CostumeAnimator.SetInteger("Costume", costumeIndex);
    }

    private void ResetCharacterCostume()
    {
        for (int i = 0; i < character.animator.layerCount; i++)
        {
            character.CostumeAnimator.SetInteger("Costume", 0);
        }
    }

    /// <summary>
    /// Writes the current character and costume indices under two keys and flushes PlayerPrefs;
    /// LoadFromSave reads the same keys.
    /// </summary>
    public void Save()
    {
        if (PlayerPrefs.HasKey(CHARACTERINDEX) == true)
        {
            PlayerPrefs.SetInt(CHARACTERINDEX, characterIndex);
        }
        else
        {
            PlayerPrefs.SetInt(CHARACTERINDEX, characterIndex);
        }

        if (PlayerPrefs.HasKey(COSTUMEINDEX) == true)
        {
            PlayerPrefs.SetInt(COSTUMEINDEX, costumeIndex);
        }
        else
        {
            PlayerPrefs.SetInt(COSTUMEINDEX, costumeIndex);
        }

        PlayerPrefs.Save();
    }

    public void LoadFromSave()
    {
        // A missing key defaults to 0. These locals shadow the fields, which the load itself sets
        // later.
        int   characterIndex = PlayerPrefs.HasKey(CHARACTERINDEX) ? PlayerPrefs.GetInt(CHARACTERINDEX) : 0;
        int   costumeIndex   = PlayerPrefs.HasKey(COSTUMEINDEX)   ? PlayerPrefs.GetInt(COSTUMEINDEX)   : 0;
        LoadCharacterAsync(characterIndex, costumeIndex);
    }

    /// <summary>
    /// Attaches the fish only while fewer than two are attached. With two already on, both are
    /// ragdolled off and the new fish is reported to the obstacle manager as a hit instead.
    /// </summary>
    public void AddFish(Fish pFish)
    {
        if (attachedFish.Count < 2)
        {
            GlobalReference.audio.PlayClip("FISH SNAPPER ATTACH", "SFX");

            // A fish flagged as attached mid-air is skipped by the next DestroyAttachedFish pass.
            if (PlayGlobal.characterManager.character.transform.localPosition.y > 0)
            {
                pFish.attachedMidAir = true;
            }

            attachedFish.Add(pFish);

            character.PositionFish();

            // Precondition: pFish must be a FishAttachable, otherwise attachable is null here.
            FishAttachable attachable = pFish as FishAttachable;
            attachable.fishAnimator.SetTrigger("Attached");

            AdjustMaxGravity();
        }
        else
        {
            for (int i = 0; i < attachedFish.Count; i++)
            {
                // The x impulse is the fish's localScale.x times a third of the horizontal force's
                // magnitude, so it follows the way the fish faces; y is a fixed -500. For example,
                // scale x -1 and force 300 give (-100, -500, 0).
                attachedFish[i].Ragdollify(new Vector3(attachedFish[i].transform.localScale.x * Mathf.Abs(PlayGlobal.level.balancing.physxHorizontalForce / 3), -500, 0));
            }

            PlayGlobal.obstacleManager.FishHit(pFish);
        }
    }

    public void DestroyAttachedFish()
    {
        if (attachedFish.Count > 0)
        {
            bool shakeOff = false;

            // Walks backwards so Remove does not shift entries that have not been visited yet.
            for (int i = attachedFish.Count; i > 0; i--)
            {
                if (!attachedFish[i - 1].attachedMidAir)
                {
                    shakeOff = attachedFish[i - 1].ShakeOff();

                    if (shakeOff)
                    {
                        attachedFish.Remove(attachedFish[i - 1]);

                        // The detach sound plays only if no earlier detach clip is still playing,
                        // so two fish shaken off together play it once.
                        if (snapperDetach != null)
                        {
                            if (!snapperDetach.playing)
                            {
                                PlaySnapperDetachSFX();
                            }
                        }
                        else
                        {
                            PlaySnapperDetachSFX();
                        }
                    }
                }
                else
                {
                    // A mid-air fish stays attached this pass. Its flag is cleared only while
                    // Playing, so a later call can shake it off.
                    if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
                    {
                        attachedFish[i - 1].attachedMidAir = false;
                    }
                }
            }
        }

        // Runs even with no fish attached, so gravity matches the current count and slime state.
        AdjustMaxGravity();
    }

    public void DestroyAllAttachedFish()
    {
        for (int i = 0; i < attachedFish.Count; i++)
        {
            PlayGlobal.obstacleManager.DestroyFish(attachedFish[i]);
        }

        ClearAttachedFishList();
    }

    public void ClearAttachedFishList()
    {
        attachedFish.Clear();
        // Unlike AdjustMaxGravity with an empty list, this restores the baseline without any slime
        // modifier.
        ResetGravity();
    }

    /// <summary>
    /// gravityMax = originalGravity + the slime modifier if the log is slimed + the snapper
    /// modifier times the attached count. For example, baseline 10, two fish at 2 each and slime 3
    /// give 10 + 3 + 4 = 17.
    /// </summary>
    public void AdjustMaxGravity()
    {
        if (attachedFish.Count == 0)
        {
            if (!PlayGlobal.obstacleManager.logSlimed)
            {
                PlayGlobal.level.gravityMax = originalGravity;
            }
            else
            {
                PlayGlobal.level.gravityMax = originalGravity + PlayGlobal.obstacleManager.logSlimedGravityModifier;
            }
        }
        else
        {
            if (!PlayGlobal.obstacleManager.logSlimed)
            {
                PlayGlobal.level.gravityMax = originalGravity + PlayGlobal.obstacleManager.snapperAttachedGravityModifier * attachedFish.Count;
            }
            else
            {
                PlayGlobal.level.gravityMax = originalGravity + PlayGlobal.obstacleManager.logSlimedGravityModifier + PlayGlobal.obstacleManager.snapperAttachedGravityModifier * attachedFish.Count;
            }
        }
    }

    public void ResetGravity()
    {
        PlayGlobal.level.gravityMax = originalGravity;
    }

    private void PlaySnapperDetachSFX()
    {
        // The returned player is kept so DestroyAttachedFish can check whether this clip is still
        // playing.
        snapperDetach = GlobalReference.audio.PlayClip("FISH SNAPPER DETACH", "SFX");
    }
}
