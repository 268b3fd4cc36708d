/*
 * A store item button that shows one of two backgrounds and a buy control based on its owned,
 * selected and buy-showing state. It updates that display on selection changes and on press and
 * cancel input. On Start it caches its local y and its parent for a visibility check and plays the
 * appear sound.
 */
using UnityEngine;
using TMPro;

public class StoreItem : GameUIButtonScaleDown
{
    protected bool owned = false;
    /// <summary>
    /// When set, Selected(false) hides the buy control, and cancel leaves it visible.
    /// </summary>
    protected bool buyShowing = false;
    private bool renderIcon = false;
    public GameObject backgroundBase;
    public GameObject backgroundSelected;
    public TextMeshPro textName;
    public TextMeshPro textCost;
    public GameObject buy;
    public GameObject iconCoin;
    public GameObject iconPelt;
    public GameObject equip;
    public tk2dSprite icon;
    public bool stayActive = false;
    /// <summary>
    /// Vertical window for RenderIcon, checked against item y plus parent y. With an item y of -200
    /// and a parent y of 600, the total of 400 exceeds 375, so the icon is off.
    /// </summary>
    private const float TOP_CLAMP = 375f;
    private const float BOTTOM_CLAMP = -1500f;
    [HideInInspector]
    public bool selected = false;

    private GameObject _parentContainerPosition;
    private float _localYPosition;
    [HideInInspector]
    public bool equipable = true;

    protected override void Start()
    {
        base.Start();
        // The item's own y is cached once; RenderIcon adds the parent's live y each time it is
        // called.
        _localYPosition = this.transform.localPosition.y;
        _parentContainerPosition = this.transform.parent.gameObject;
        OpeningAnimation();
    }

    public void Selected(bool pSelected)
    {
        selected = pSelected;
        if(!selected && buyShowing)
        {
            buyShowing = false;
            buy.SetActive(false);
        }
        Change();
    }

    private void Change()
    {
        // Both backgrounds are hidden first and then at most one is re-enabled; a null
        // backgroundBase skips all of this.
        if (backgroundBase != null)
        {
            backgroundSelected.SetActive(false);
            backgroundBase.SetActive(false);

            // With stayActive false, both backgrounds stay hidden and only a log line is written.
            if (stayActive)
            {
                if (selected)
                {
                    backgroundSelected.SetActive(true);
                }
                else
                {
                    if (!owned)
                    {
                        backgroundBase.SetActive(true);
                    }
                    else
                    {
                        backgroundSelected.SetActive(true);
                    }
                }
            }
            else
            {
                Debug.Log("Stay active is false on button");
            }
        }
    }

    private bool RenderIcon()
    {

        if(_localYPosition + _parentContainerPosition.transform.localPosition.y > TOP_CLAMP || _localYPosition + _parentContainerPosition.transform.localPosition.y < BOTTOM_CLAMP)
        {
            renderIcon = false;
        }
        else
        {
            renderIcon = true;
        }
        return renderIcon;
    }

    private void OpeningAnimation()
    {
        GlobalReference.audio.PlayClip("STORE ITEMS APPEAR","SFX");
    }

    protected override void Input_Pressed()
    {
        base.Input_Pressed();
        if (backgroundBase != null)
        {
            backgroundSelected.SetActive(false);
            backgroundBase.SetActive(false);

            // Pressing an unowned item shows the buy control only when equipable; the selected
            // background shows either way.
            if (!owned)
            {
                if(equipable)
                {
                    buy.SetActive(true);
                }
                
                backgroundSelected.SetActive(true);
            }
            else
            {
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
        if (backgroundBase != null)
        {
            backgroundSelected.SetActive(false);
            backgroundBase.SetActive(false);
            // Cancel restores the resting look. A selected item keeps the selected background.
            // Otherwise the buy control is hidden unless buyShowing, and the background goes base
            // for unowned items and selected for owned ones.
            if(selected)
            {
                backgroundSelected.SetActive(true);
            }
            else
            {
                if (!buyShowing)
                {
                    buy.SetActive(false);
                }
                if (!owned)
                {
                    backgroundBase.SetActive(true);
                }
                else
                {
                    backgroundSelected.SetActive(true);
                }
            }
        }
    }
}
