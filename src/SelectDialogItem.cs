/*
 * Base class for the character select buttons, controlling which background, buy and equip visuals
 * show. Selected updates the highlight unless the button is equipped. Pressing shows the selected
 * background and the buy marker while held, and a cancelled press restores the look from selected
 * and buyShowing. Subclasses set buyShowing and equipped to build a tap to preview, tap again to
 * confirm flow.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectDialogItem : GameUIButtonScaleDown
{
    public GameObject backgroundBase;
    public GameObject backgroundSelected;
    public GameObject equip;
    public GameObject buy;
    public tk2dSprite icon;
    [HideInInspector]
    public bool selected = false;
    public bool stayActive = false;
    [HideInInspector]
    protected bool buyShowing;
    [HideInInspector]
    protected bool equipped;

    public void Selected(bool pSelected)
    {
        // Once equipped, selection changes are ignored so the equipped look stays.
        if (!equipped)
        {
            selected = pSelected;

            // Deselecting hides a buy marker left showing by an earlier tap.
            if (!selected && buyShowing)
            {
                buyShowing = false;
                buy.SetActive(false);
            }

            Change();
        }
    }

    private void Change()
    {
        // A button without backgroundBase skips the swap; with stayActive false both backgrounds
        // stay hidden.
        if (backgroundBase != null)
        {
            backgroundSelected.SetActive(false);
            backgroundBase.SetActive(false);

            if (stayActive)
            {
                if (selected == true)
                {
                    backgroundSelected.SetActive(true);
                }
                else
                {
                    backgroundBase.SetActive(true);
                }
            }
            else
            {
                Debug.Log("Stay active is false on button");
            }
        }
    }

    public virtual void SetEquipped()
    {

    }

    protected override void Input_Pressed()
    {
        base.Input_Pressed();

        if (!equipped)
        {
            if (backgroundBase != null)
            {
                backgroundSelected.SetActive(false);
                backgroundBase.SetActive(false);

                buy.SetActive(true);

                backgroundSelected.SetActive(true);
            }
        }
    }

    protected override void Input_Released()
    {
        base.Input_Released();
    }

    protected override void Input_Canceled()
    {
        base.Input_Canceled();

        if (!equipped)
        {
            if (backgroundBase != null)
            {
                backgroundSelected.SetActive(false);
                backgroundBase.SetActive(false);

                if (selected)
                {
                    backgroundSelected.SetActive(true);
                }
                else
                {
                    backgroundBase.SetActive(true);

                    // The buy marker shown on press is hidden again unless an earlier release made
                    // it stay.
                    if(!buyShowing)
                    {
                        buy.SetActive(false);
                    }
                }
            }
        }
    }
}
