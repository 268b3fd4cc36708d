/*
 * Credits dialog that closes from either its close button or the Escape key. Both handlers are
 * attached in Events_Set and detached in Events_Clear, so they work only while the dialog's events
 * are set.
 */
using UnityEngine;

public class PlayDialogs_Credits : Dialog
{
    public GameUIButtonScaleDown buttonClose;

    public override void Open()
    {
        base.Open();
    }

    public override void Closed()
    {
        base.Closed();
    }

    private void SetButtonScale()
    {
    }

    private void CloseDialog()
    {
        Close();
    }

    private void EnableBackButton()
    {
        // Paired with Keys_Remove in DisableBackButton, which uses the same key and callback.
        InputManager.Keys_Add(KeyCode.Escape, null, CloseDialog);
    }

    private void DisableBackButton()
    {
        InputManager.Keys_Remove(KeyCode.Escape, null, CloseDialog);
    }

    protected override void Events_Set()
    {
        base.Events_Set();

        buttonClose.__released += Event_Button_Close;
        EnableBackButton();
    }

    protected override void Events_Clear()
    {
        base.Events_Clear();

        buttonClose.__released -= Event_Button_Close;
        DisableBackButton();
    }

    private void Event_Button_Close(GameObject pCaller)
    {
        Close();
    }

    private void Event_Button_Exit(GameObject pCaller)
    {
        Close();
        PlayGlobal.dialogs.Close("SETTINGS");
    }
}
