/*
 * Booster selection dialog shown before a run. It registers itself with the booster manager while
 * it exists. On open it puts a loaded character into its jump intro and stops background panning.
 * On close it returns the UI to the main state and starts the game. Booster buttons are
 * highlighted one at a time, and the play button only closes the dialog, which is what leads to
 * the game start.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayDialogs_Boosters : Dialog
{
    public GameUIButtonScaleDown buttonPlay;
    public List<BoosterDialogItem> buttons;
    public TMPro.TextMeshPro title;
    public TMPro.TextMeshPro description;

    protected override void Awake()
    {
        base.Awake();

        GlobalReference.boosterManager.dialog = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GlobalReference.boosterManager.dialog = null;
    }

    public override void Open()
    {
        base.Open();

        if (PlayGlobal.characterManager.character != null)
        {
            PlayGlobal.level.SetCharacterJumpIntro();
        }

        PlayGlobal.backgroundManager.StopPanning();
    }

    public override void Closed()
    {
        base.Closed();

        PlayGlobal.ui.State_Transition(PlayUI.State.Main, null);
        PlayGlobal.level.StartGame();
    }

    private void Buttons_Enable(bool pEnabled)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (pEnabled)
            {
                buttons[i].Enable();
            }
            else
            {
                buttons[i].Disable();
            }
        }
    }

    /// <summary>
    /// Selects the button matching oItem and deselects every other one.
    /// </summary>
    public void SetSelectedBooster(BoosterDialogItem oItem)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i] == oItem)
            {
                buttons[i].Selected(true);
            }
            else
            {
                buttons[i].Selected(false);
            }
        }
    }

    public void SetDescription(string pTitle, string pDescription)
    {
        title.text = pTitle;
        description.text = pDescription;
    }

    public void SetBoosterEquipped(int pIndex)
    {
        // Marks the button at pIndex as selected and equipped; pIndex must be within the buttons
        // list.
        buttons[pIndex].Selected(true);
        buttons[pIndex].SetEquipped();
    }

    protected override void Events_Set()
    {
        base.Events_Set();

        buttonPlay.__released += Event_Button_Play;
    }

    protected override void Events_Clear()
    {
        // Buttons are disabled before the play handler is detached, leaving them inactive once
        // events are cleared.
        Buttons_Enable(false);
        buttonPlay.__released -= Event_Button_Play;
        base.Events_Clear();
    }

    private void Event_Button_Play(GameObject pCaller)
    {
        Close();
    }
}
