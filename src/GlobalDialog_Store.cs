/*
 * Runs a store dialog that starts on a main panel of category buttons. Picking a category plays a
 * slide-out animation and then lays that category's items out one by one inside a draggable strip.
 * Event_Button_Category swaps the main-panel handlers for the back-to-main handler, enables one
 * render flag and sets transitioning. Update waits for the "Main Out" animation to stop, calls
 * Render to size the drag range and item count, then spawns one item every DELAY seconds.
 * Event_Button_Main reverses this, and the close button and back key both check eventsMainSet to
 * decide whether to leave or go back.
 */
using UnityEngine;
using System;
using TMPro;

public class GlobalDialog_Store : Dialog
{
    /**
     * Internal Classes, Enums, Structs
     */
    public enum Section {Abilities, Characters, Costumes}

    /**
     * Constants
     */
    private const string MERCH_STORE_URL = "http://store.example/merch";

    /// <summary>
    /// Horizontal spacing between items in the strip: item n sits at x = 225 * n, so the fourth
    /// item (n = 3) is at 675.
    /// </summary>
    private const float ITEMXPOSITION = 225f;
    private const float ITEMYPOSITION = 0f;
    private const float ITEMZPOSITION = 0f;
    /// <summary>
    /// Seconds between spawning consecutive items; Render also sets renderTimer to this value so
    /// the first item spawns on the first Update after it.
    /// </summary>
    public const float DELAY = 0.15f;

    /**
     * Attributes
     */
    [Header("Buttons")]
    public GameUIButtonScaleDown buttonClose;
    /// <summary>
    /// The list order must match the Section enum, because Event_Button_Category casts a button's
    /// index to Section (0 Abilities, 1 Characters, 2 Costumes).
    /// </summary>
    public System.Collections.Generic.List<InputColliderTouchButton> buttonCategories;
    public InputColliderTouchButton buttonMain;
    public InputColliderTouchButton buttonMerch;
    public Renderer middleground;
    public Renderer background;
    public Renderer water;
    [Header("Text")]
    public TextMeshPro itemTitle;
    public TextMeshPro itemDescription;
    public InputColliderTouchDragger dragger;
    // ---------------------------------------
    // Render Items
    // ---------------------------------------
    Section section = Section.Abilities;
    /// <summary>
    /// Number of items spawned so far, which is also the index of the next item requested from the
    /// store manager.
    /// </summary>
    int rendered;
    /// <summary>
    /// Item count of the selected category, set in Render; spawning stops when rendered reaches it.
    /// </summary>
    int renderLimit;
    [HideInInspector]
    public bool rendering = false;
    /// <summary>
    /// Set by a category selection and consumed by Update once the slide-out animation has stopped,
    /// so Render runs once per selection.
    /// </summary>
    bool transitioning = false;
    bool renderAbilities;
    bool renderCharacters;
    bool renderCostumes;

    /// <summary>
    /// Local position the dragger target is reset to whenever a category's drag range is resized,
    /// so each category starts at its first item.
    /// </summary>
    private Vector3 DRAGGERPOSITION = new Vector3(80f, 0f, -1f);
    float renderTimer = DELAY;
    float renderTimerThreshold = DELAY;

    // ---------------------------------------
    // Flags
    // ---------------------------------------
    bool eventsSet = false;
    /// <summary>
    /// True while a category panel is showing and buttonMain is wired; the close button and back
    /// key both branch on it.
    /// </summary>
    bool eventsMainSet = false;

    /// <summary>
    /// Requests made before opening; Opened consumes and clears them.
    /// </summary>
    bool openCharacters;
    bool openCostumes;
    /// <summary>
    /// Destination handed to the transition dialog when the store is left.
    /// </summary>
    string backPath;

    /**
     * Methods
     */
    protected override void Awake()
    {
        base.Awake();
        GlobalReference.storeManager.storeDialog = this;
    }
    /// <summary>
    /// Use this for initialization when all canvases are built
    /// </summary>
    void Start()
    {
        SetCurrency();
        // The reward dialog opens only when rewards were earned and the costume reward is either
        // unavailable or already collected.
        if (PlayGlobal.rewardsManager.CheckForEarnedRewards())
        {
            if(!GlobalReference.data.player.rewardCostumeAvailable || GlobalReference.data.player.rewardCostumeCollected)
            {
                GlobalReference.dialogs.Open("REWARD BIRD");
            }
        }
        
    }
    // ---------------------------------------
    //
    // Render Items
    // ---------------------------------------
    void Update()
    {
        // Polls the animation each frame; clearing transitioning before Render keeps Render from
        // running again on later frames.
        if(transitioning && !GetComponent<Animation>().IsPlaying("GlobalDialogs Store Main Out"))
        {
            transitioning = false;
            Render();
        }

        if(rendering)
        {
            renderTimer += Time.deltaTime;
            // One item spawns per enabled flag per tick, and Event_Button_Category enables only
            // one flag. With 6 abilities and DELAY 0.15, the last item appears about 0.75 s after
            // the first.
            if(renderTimer >= renderTimerThreshold)
            {
                if(rendered < renderLimit)
                {
                    if (renderAbilities)
                    {
                        RenderAbilities();
                    }

                    if (renderCharacters)
                    {
                        RenderCharacters();
                    }

                    if (renderCostumes)
                    {
                        RenderCostumes();
                    }
                    // Restarting from zero makes the next spawn wait a full DELAY.
                    renderTimer = 0.0f;
                }
                else
                {
                    // An empty category (renderLimit 0) ends here on the first tick without
                    // spawning anything.
                    rendering = false;
                }
            }
        }
    }

    public override void Open()
    {
        base.Open();
        // Copies the game's middleground scroll offset so the store backdrop lines up with it
        // before panning is stopped.
        middleground.material.mainTextureOffset = PlayGlobal.backgroundManager.middleground.material.mainTextureOffset;
        PlayGlobal.level.SetCharacterJumpIntro();
        PlayGlobal.logMananger.StartRotation();
        PlayGlobal.backgroundManager.StopPanning();
        ResetDescription();
        GlobalReference.storeManager.FindCharacters();
        GlobalReference.storeManager.FindAbilities();
        // These calls fill the dataItems lists that Render counts and the Render* calls index
        // into.
        GlobalReference.storeManager.FindCostumes();

        //Analytics calls
        Analytics.ResetAreaTimer();

        // The close handler is wired apart from Events_Set so it stays live on a category panel,
        // after Events_Clear has removed the main-panel handlers.
        Events_Set_Close();
    }
    public override void Opened()
    {
        base.Opened();
        // Pending requests jump straight to a category. Passing null keeps the section set here;
        // if both requests are set, the costumes branch runs last.
        if (openCharacters)
        {
            openCharacters = false;
            section = Section.Characters;
            Event_Button_Category(null);
        }
        if(openCostumes)
        {
            openCostumes = false;
            section = Section.Costumes;
            Event_Button_Category(null);
        }
    }

    public override void Close()
    {
        base.Close();
        // Stops spawning so Update adds no more items to the strip after closing.
        if(rendering)
        {
            rendering = false;
            renderTimer = 0.0f;
        }
        transitioning = false;
        Events_Clear_Close();
        // The main handler is removed only when wired, keeping subscribe and unsubscribe balanced.
        if (eventsMainSet)
        {
            Events_Clear_Main();
        }
        PlayGlobal.rewardsManager.RemoveRewardBird();

        //Analytics calls
        Analytics.storeViews++;
        // Reports the time spent in the store, tagged with the player's launch count and this
        // session's store visit count.
        Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "TimeSpent_Shop", Convert.ToInt32(Analytics.GameAreaTimer), "Session : " + GlobalReference.data.player.launchCount.ToString() + "Visit: " + Analytics.storeViews.ToString());

        // Clearing last removes any items still spawned in the strip.
        GlobalReference.storeManager.ClearAll();
    }

    public override void Closed()
    {
        PlayGlobal.rewardsManager.AccessingStore = false;
        base.Closed();
    }

    public void SetDescription(string pName, string pDescription)
    {
        itemTitle.text = pName;
        itemDescription.text = pDescription;
    }

    private void ResetDescription()
    {
        itemTitle.text = string.Empty;
        itemDescription.text = string.Empty;
    }

    private void SetCurrency()
    {
        // Fires the currency refresh event with false.
        EventManager.Get("UI UPDATE CURRENCY").Call(false);
    }

    public void SetBackPath(string pPath)
    {
        backPath = pPath;
    }

    public void SetOpenCharacters()
    {
        openCharacters = true;
    }

    public void SetOpenCostumes()
    {
        openCostumes = true;
    }

    /// <summary>
    /// Switches to costumes immediately when the dialog is already open, unlike SetOpenCostumes,
    /// which waits for Opened.
    /// </summary>
    public void OpenCostumesPanel()
    {
        section = Section.Costumes;
        Event_Button_Category(null);
    }

    /// <summary>
    /// Only the enabled flag's list sets renderLimit and the drag range. Showing buttonMain gives
    /// the user a way back to the main panel.
    /// </summary>
    private void Render()
    {
        rendered = 0;
        renderTimer = DELAY;
        if(renderAbilities)
        {
            renderLimit = GlobalReference.storeManager.dataItemsAbilities.Count;
            ResizeAbilitiesDragger();
        }
        if(renderCharacters)
        {
            renderLimit = GlobalReference.storeManager.dataItemsCharacters.Count;
            ResizeCharactersDragger();
        }
        if(renderCostumes)
        {
            renderLimit = GlobalReference.storeManager.dataItemsCostumes.Count;
            ResizeCostumesDragger();
        }
        rendering = true;
        buttonMain.gameObject.SetActive(true);
    }

    #region Abilities
    private void RenderAbilities()
    {
        // The store manager builds the item for index rendered. Parenting it to the dragger target
        // makes it move with the drag.
        AbilitiesItem ability = GlobalReference.storeManager.RenderAbilities(rendered);
        ability.gameObject.transform.parent = dragger.target.transform;
        ability.gameObject.transform.localPosition = new Vector3(ITEMXPOSITION * rendered, ITEMYPOSITION, ITEMZPOSITION);

        rendered++;
    }

    private void ResizeAbilitiesDragger()
    {
        if(GlobalReference.storeManager.dataItemsAbilities.Count > 4)
        {
            // The strip fits four items without scrolling, so the drag limit only goes negative
            // beyond four. With 7 items, from = 225 * 3 * -1 = -675, which lets the strip slide
            // left until the seventh item sits where the fourth started.
            dragger.rangeX.from = ITEMXPOSITION * (GlobalReference.storeManager.dataItemsAbilities.Count - 4) * -1;
        }
        else
        {
            dragger.rangeX.from = 0f;
        }
        dragger.target.transform.localPosition = DRAGGERPOSITION;
    }
    #endregion Abilities

    #region Costumes
    public void RenderCostumes()
    {
        CostumeItem costume = GlobalReference.storeManager.RenderCostumes(rendered);
        costume.gameObject.transform.parent = dragger.target.transform;
        costume.gameObject.transform.localPosition = new Vector3(ITEMXPOSITION * rendered, ITEMYPOSITION, ITEMZPOSITION);

        rendered++;
    }

    private void ResizeCostumesDragger()
    {
        if (GlobalReference.storeManager.dataItemsCostumes.Count > 4)
        {
            // Same drag range rule as the abilities strip, applied to the costumes count.
            dragger.rangeX.from = ITEMXPOSITION * (GlobalReference.storeManager.dataItemsCostumes.Count - 4) * -1;
        }
        else
        {
            dragger.rangeX.from = 0f;
        }
        dragger.target.transform.localPosition = DRAGGERPOSITION;
    }
    #endregion Costumes

    #region Characters
    private void RenderCharacters()
    {
        CharacterItem character = GlobalReference.storeManager.RenderCharacter(rendered);
        character.gameObject.transform.parent = dragger.target.transform;
        character.gameObject.transform.localPosition = new Vector3(ITEMXPOSITION * rendered, ITEMYPOSITION, ITEMZPOSITION);

        rendered++;
    }

    private void ResizeCharactersDragger()
    {
        if (GlobalReference.storeManager.dataItemsCharacters.Count > 4)
        {
            // Same drag range rule as the abilities strip, applied to the characters count.
            dragger.rangeX.from = ITEMXPOSITION * (GlobalReference.storeManager.dataItemsCharacters.Count - 4) * -1;
        }
        else
        {
            dragger.rangeX.from = 0.0f;
        }
        dragger.target.transform.localPosition = DRAGGERPOSITION;
    }
    #endregion Characters

    // ---------------------------------------
    //
    //  Events
    // ---------------------------------------
    void CloseDialog()
    {
        // While the currency store is up (non-null), the back key does nothing here.
        if (PlayGlobal.ui.coinCurrency.currencyStore != null)
        {
            return;
        }
        // On a category panel the back key does nothing; it only closes from the main panel.
        if(!eventsMainSet)
        {
            Event_Button_Close(null);
        }
    }

    void EnableBackButton()
    {
        InputManager.Keys_Add( KeyCode.Escape, null, CloseDialog );
    }

    void DisableBackButton()
    {
        InputManager.Keys_Remove( KeyCode.Escape, null, CloseDialog );
    }

    protected override void Events_Set()
    {
        // eventsSet records that the main-panel handlers are wired, so callers can check it before
        // clearing or setting them again.
        base.Events_Set();
        eventsSet = true;
        buttonMerch.__released += Event_Button_Merch;
        for (int i = 0; i < buttonCategories.Count; i++)
        {
            buttonCategories[i].__released += Event_Button_Category;
        }
        // Escape is bound only together with the main-panel handlers, so it is released when a
        // category opens.
        EnableBackButton();
    }

    void Events_Set_Main()
    {
        eventsMainSet = true;
        buttonMain.__released += Event_Button_Main;
    }

    void Events_Set_Close()
    {
        buttonClose.__released += Event_Button_Close;
    }

    protected override void Events_Clear()
    {
        base.Events_Clear();
        eventsSet = false;
        buttonMerch.__released -= Event_Button_Merch;
        for (int i = 0; i < buttonCategories.Count; i++)
        {
            buttonCategories[i].__released -= Event_Button_Category;
        }
        DisableBackButton();
    }

    void Events_Clear_Main()
    {
        eventsMainSet = false;
        buttonMain.__released -= Event_Button_Main;
    }

    void Events_Clear_Close()
    {
        buttonClose.__released -= Event_Button_Close;
    }

    void Event_Button_Close(GameObject pCaller)
    {
        // Inside a category, close returns to the main panel instead of leaving the store.
        if (eventsMainSet)
        {
            Event_Button_Main(null);
        }
        else
        {
            // Leaving goes through the global transition dialog, pointed at backPath.
            if (GlobalReference.storeManager.ExitConfirmation())
            {
                GlobalDialogs_Transition transDialog = GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;
                transDialog.Set(backPath, "STORE", true, false, true);
            }
            else
            {
                GlobalDialogs_Transition transDialog = GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;
                transDialog.Set(backPath, "STORE", true, false, true);
            }
        }
    }

    /// <summary>
    /// A null pCaller means the caller has already set section (Opened, OpenCostumesPanel).
    /// </summary>
    void Event_Button_Category(GameObject pCaller)
    {
        if (eventsSet)
        {
            // Removing the main-panel handlers and the Escape binding stops category buttons from
            // firing again during the transition.
            Events_Clear();
        }
        if (!eventsMainSet)
        {
            Events_Set_Main();
        }

        if (pCaller != null)
        {
            InputColliderTouchButton button = pCaller.GetComponent<InputColliderTouchButton>();
            // The button's position in buttonCategories becomes the Section value.
            section = (Section)buttonCategories.IndexOf(button);
        }

        if (section == Section.Abilities)
        {
            renderAbilities = true;
            renderCharacters = false;
            renderCostumes = false;
            itemTitle.text = "CHOOSE AN ABILITY";
            itemDescription.text = "TAP AN ICON";

			//Analytics calls
            Analytics.store_Abilities_Section_Times_Entered++;
            Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / AbilityShopSelected", Analytics.store_Abilities_Section_Times_Entered, GlobalReference.data.player.launchCount.ToString());
        }
        else if (section == Section.Characters)
        {
            renderAbilities = false;
            renderCharacters = true;
            renderCostumes = false;
            itemTitle.text = "CHOOSE YOUR CHARACTER";
            itemDescription.text = "TAP AN ICON";

			//Analytics calls
            Analytics.store_Character_Section_Times_Entered++;
            Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / CharacterShopSelected", Analytics.store_Character_Section_Times_Entered, GlobalReference.data.player.launchCount.ToString());
        }
        else if (section == Section.Costumes)
        {
            renderAbilities = false;
            renderCharacters = false;
            renderCostumes = true;
            itemTitle.text = "CHOOSE YOUR COSTUME";
            itemDescription.text = "TAP AN ICON";

            //Analytics calls
            Analytics.store_Outfitss_Section_Times_Entered++;
            Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / OutfitShopSelected", Analytics.store_Outfitss_Section_Times_Entered, GlobalReference.data.player.launchCount.ToString());
        }

        GlobalReference.audio.PlayClip("STORE PANEL SLIDE IN","SFX");
        // Update sees transitioning and calls Render once this animation stops playing.
        GetComponent<Animation>().Play("GlobalDialogs Store Main Out");
        transitioning = true;
    }

    void Event_Button_Main(GameObject pCaller)
    {
        // Stops any spawning still in progress before the strip is cleared.
        if(rendering)
        {
            rendering = false;
            renderTimer = 0f;
        }

        // Rewires the category and merch buttons and the back key for the main panel.
        if (!eventsSet)
        {
            Events_Set();
        }
        if (eventsMainSet)
        {
            Events_Clear_Main();
        }
        ResetDescription();
        // Clearing removes the spawned items, and buttonMain is hidden until the next Render shows
        // it.
        GlobalReference.storeManager.ClearAll();
        buttonMain.gameObject.SetActive(false);
        GetComponent<Animation>().Play("GlobalDialogs Store Main In");
        GlobalReference.audio.PlayClip("STORE PANEL SLIDE OUT", "SFX");
    }

    void Event_Button_Merch(GameObject pCaller)
    {
        // Opens the merch store address through the platform's URL handler.
        Application.OpenURL(MERCH_STORE_URL);
    }

}
