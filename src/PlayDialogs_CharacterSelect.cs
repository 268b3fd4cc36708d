/*
 * First-run character picker. A tap calls SetupCharacter, which loads the male or female character
 * asynchronously with its first costume while all buttons are disabled; CharacterLoaded re-enables
 * them. ConfirmCharacter stores the gender, saves the character manager's indices and closes. On
 * close a PlayerPrefs marker records that selection happened, and the tutorial state decides
 * whether the main menu or the welcome dialog opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayDialogs_CharacterSelect : Dialog
{
    /// <summary>
    /// Indices into the character data list; COSTUME_INDEX picks which costume entry supplies the
    /// costume number.
    /// </summary>
    private const int MALE_INDEX      = 0;
    private const int FEMALE_INDEX    = 1;
    private const int COSTUME_INDEX   = 0;

    public List<SelectDialogItem> buttons;
    public TMPro.TextMeshPro      title;
    public TMPro.TextMeshPro      description;
    private bool                  isMale;
    private bool                  loading;

    protected override void Awake()
    {
        base.Awake();
        PlayGlobal.characterSelect = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void Open()
    {
        base.Open();

        GlobalReference.audio.PlayClip("DIALOG GENERIC IN", "SFX");
    }

    public override void Close()
    {
        base.Close();

        GlobalReference.audio.PlayClip("DIALOG GENERIC OUT", "SFX");
    }

    public override void Closed()
    {
        base.Closed();

        // The marker is written only the first time; its value is the key itself.
        if (!PlayerPrefs.HasKey("CHARACTER SELECT"))
        {
            PlayerPrefs.SetString("CHARACTER SELECT", "CHARACTER SELECT");
            PlayerPrefs.Save();
        }

        if (PlayGlobal.tutorialManager.completedFirstPhase)
        {
            PlayGlobal.dialogs.Open("MAIN MENU");
        }
        else
        {
            ShowTutorialIntro();
        }
    }

    private void ShowTutorialIntro()
    {
        GlobalReference.dialogs.Open("WELCOME");
    }

    public void SetupCharacter(bool pIsMale, SelectDialogItem pItem)
    {
        // Taps while a load is in flight are ignored, so only one asynchronous load runs at a
        // time.
        if (!loading)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (buttons[i] == pItem)
                {
                    buttons[i].Selected(true);
                }
                else
                {
                    buttons[i].Selected(false);
                }
            }

            loading = true;

            Buttons_Enable(false);
            isMale = pIsMale;

            if (isMale)
            {
                // The data's CostumeNumber is passed as the costume index, so the animator
                // receives that number unchanged.
                PlayGlobal.characterManager.LoadCharacterAsync(MALE_INDEX, GlobalReference.data.characters.characters[MALE_INDEX].costumes[COSTUME_INDEX].CostumeNumber, CharacterLoaded);
            }
            else
            {
                PlayGlobal.characterManager.LoadCharacterAsync(FEMALE_INDEX, GlobalReference.data.characters.characters[FEMALE_INDEX].costumes[COSTUME_INDEX].CostumeNumber, CharacterLoaded);
            }
        }
    }

    private void CharacterLoaded()
    {
        Buttons_Enable(true);
        loading = false;
    }

    public void ConfirmCharacter()
    {
        GlobalReference.data.player.isMale = isMale;
        GlobalReference.data.Save();
        // Saves the indices set by the most recent load, so the saved character is the one last
        // set up.
        PlayGlobal.characterManager.Save();
        ConfirmAnalytics();

        Close();
    }

    public void SetDescription(string pDescription)
    {
        description.text = pDescription;
    }

    private void ConfirmAnalytics()
    {
        if (isMale)
        {
            Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav / GenderConfirmed", "Male");
        }
        else
        {
            Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav / GenderConfirmed", "Female");
        }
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

    protected override void Events_Set()
    {
        base.Events_Set();
        // While events are set, the end of the jump intro starts the log rotation.
        EventManager.AddListener("Jump_Intro_Finished", Event_Jump_Finished);
    }

    protected override void Events_Clear()
    {
        base.Events_Clear();
        Buttons_Enable(false);
        EventManager.RemoveListener("Jump_Intro_Finished", Event_Jump_Finished);
    }

    private void Event_Jump_Finished(object pParam)
    {
        PlayGlobal.logMananger.StartRotation();
    }
}
