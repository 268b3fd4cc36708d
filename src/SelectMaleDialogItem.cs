/*
 * Button for the male character. The first release loads him, sets the description and shows the
 * buy marker; a second release while the marker shows equips this button and confirms the choice.
 */
using UnityEngine;

[System.Serializable]
public class SelectMaleDialogItem : SelectDialogItem
{
    protected override void Start()
    {
        base.Start();
    }

    public override void SetEquipped()
    {
        base.SetEquipped();

        equipped = true;
        equip.SetActive(true);
        buy.SetActive(false);
    }

    protected override void Input_Released()
    {
        base.Input_Released();

        if (!equipped)
        {
            // buyShowing is set by the first release, so this branch runs only on a repeat tap.
            if (buyShowing)
            {
                SetEquipped();
                PlayGlobal.characterSelect.ConfirmCharacter();
            }
            else
            {
                PlayGlobal.characterSelect.SetupCharacter(true, this);
                PlayGlobal.characterSelect.SetDescription("THUNDER JACK");

                buyShowing = true;
                buy.SetActive(true);
            }
        }
    }
}
