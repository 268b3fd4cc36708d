/*
 * Copies keyboard input into a text mesh, and colors the background red while the keyboard has
 * focus and black when it does not. It registers itself and its listeners only when it is not
 * being awakened during a parent-scene load.
 */
using UnityEngine;

public class PlayGame : ScenePart {

    public InputColliderTouchKeyboardBinder keyboard;
    public tk2dTextMesh text;
    public tk2dBaseSprite background;

    protected override void Awake()
    {
        base.Awake();
        // When loadingParentScene is set, no listeners are added and PlayGlobal.game keeps its
        // previous value.
        if (!loadingParentScene)
        {
            Events_Set();
            PlayGlobal.game = this;
        }
    }

    protected virtual void OnDestroy()
    {
        Events_Clear();
    }

    #region Events
    protected virtual void Events_Set()
    {
        EventManager.AddListener("Scene_Loaded", Event_Scene_Loaded);
        keyboard.__changed += Event_Keyboard_Changed;
		keyboard.__focus += Event_Keyboard_Focused;
    }

    protected virtual void Events_Clear()
    {
        EventManager.RemoveListener("Scene_Loaded", Event_Scene_Loaded);
        keyboard.__changed -= Event_Keyboard_Changed;
		keyboard.__focus -= Event_Keyboard_Focused;
    }

    /// <summary>
    /// Empty here; subclasses override it to react when a scene finishes loading.
    /// </summary>
    protected virtual void Event_Scene_Loaded(object pData)
    {

    }

	protected virtual void Event_Keyboard_Focused(GameObject pCaller, bool pFocused)
	{
		background.color = pFocused ? Color.red : Color.black;
	}

	protected virtual void Event_Keyboard_Changed(GameObject pCaller, string pString)
	{
		text.text = pString;
	}
    #endregion
}
