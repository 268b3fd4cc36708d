/*
 * Keeps a stack of open dialog instances, with the topmost as the last list entry, and drives the
 * shared blocker, overlay and scene pause from that stack. Dialogs are opened by prefab, by a name
 * looked up in source and then in resources, or by listening to named EventManager events. Opening
 * instantiates the prefab under this transform, pushes it, calls Set to arrange depths and refresh
 * blocker, overlay and pause, and then calls the dialog's Open. Closing goes through Dialog.Close;
 * when the dialog reports Closed, OnClosed pops it and repeats the same refresh. Init runs in
 * Awake, while events, overlay and blocker are set up in Start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// DialogManager
/// </summary>
[System.Serializable]

public class DialogManager : MonoBehaviour
{
    /// <summary>
    /// Defines
    /// </summary>
    const float DEPTH_PADDING = 5f;

    /// <summary>
    /// Internals
    /// </summary>
    [System.Serializable]
    public class DialogItem
    {
        /// <summary>
        /// The dictionary key is this prefab's Dialog.name field, which hides the Unity object
        /// name, so the inspector value of that field is what Open(string) must match.
        /// </summary>
        public Dialog prefab;
    }

    /// <summary>
    /// Variables
    /// </summary>
    [SerializeField]
    public List<DialogItem> source;
    /// <summary>
    /// Fallback looked up by name when a name is not in source; path is passed to Resources.Load.
    /// </summary>
    public List<DialogResource> resources;
    /// <summary>
    /// Passed to the blocker's touch registration. When layer is 0 or more, Init restricts this
    /// camera to that layer.
    /// </summary>
    public Camera camera;
    /// <summary>
    /// Negative values leave layers untouched; 0 or more puts the manager, blocker, overlay and,
    /// per dialog flag, dialogs on this layer.
    /// </summary>
    public int layer = -1;
    /// <summary>
    /// When true, the open and close event names are registered with global scope before listeners
    /// are added.
    /// </summary>
    public bool global = false;
    public bool ignorePause;
    /// <summary>
    /// An empty name disables that event, since both Events_Set and Events_Clear check Length
    /// first.
    /// </summary>
    public string eventNameOpen;
    public string eventNameClose;

    /// <summary>
    /// References
    /// </summary>
    DialogOverlay overlay;
    DialogBlocker blocker;
    /// <summary>
    /// Built by Init from source; Dictionary.Add throws if two prefabs share the same name field.
    /// </summary>
    Dictionary<string, Dialog> references;
    /// <summary>
    /// Ordered back to front: the last entry is the topmost dialog, which Close() targets and
    /// Arrange places last.
    /// </summary>
    public List<Dialog> dialogs = new List<Dialog>();
    /// <summary>
    /// Changing the value deactivates the previous dialog and activates the new one. Assigning the
    /// same dialog again calls neither, and assigning null only deactivates.
    /// </summary>
    public Dialog active { get { return _active; } set {

        if (_active != null && _active != value)
        {
            _active.Deactivate();
        }
        
        if (value != null && _active != value)
        {
            value.Activate();
        }
        
        _active = value;

    }}
    Dialog _active;

    /// <summary>
    /// Awake
    /// </summary>
    protected virtual void Awake()
    {
        // Init runs in Awake so the name lookup exists before other objects call Open in their
        // Start; GetSourceFromName also rebuilds it lazily.
        Init();
    }

    /// <summary>
    /// Overlay_Init and Blocker_Init each hide their component, so both start hidden until a dialog
    /// needs them.
    /// </summary>
    protected virtual void Start()
    {
        // Events
        Events_Set();

        // Overlay
        Overlay_Init();

        // Blocker
        Blocker_Init();
    }

    /// <summary>
    /// Clearing the list and dictionary before removing event listeners means no late event can
    /// open a dialog into this manager.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (dialogs != null)
        {
            dialogs.Clear();
            dialogs = null;
        }

        if (references != null)
        {
            references.Clear();
            references = null;
        }

        Events_Clear();
    }

    /// <summary>
    /// Methods
    /// </summary>
    void Init()
    {
        // Dictionary
        references = new Dictionary<string, Dialog>();

        for (int i = 0; i < source.Count; i++)
        {
            if (source[i] != null && source[i].prefab != null)
            {
                // Invalid slots are skipped with a warning rather than stopping the build, so the
                // other prefabs stay reachable.
                references.Add(source[i].prefab.name, source[i].prefab);
            }
            else
            {
                Debug.LogWarning("DialogManager : Error : Item in slot " + i + " is not valid!");
            }
        }

        // Layer
        if (layer >= 0)
        {
            // Shifting 1 by the layer gives a mask with only that bit; layer 8, for example, gives
            // 256, so the camera renders layer 8 only.
            camera.cullingMask = 1 << layer;

            gameObject.layer = layer;
        }
    }
    
    Dialog GetSourceFromName(string pName)
    {
        // Rebuilds the dictionary when it is missing, for example when Open is called before Awake
        // or after OnDestroy nulled it.
        if (references == null)
        {
            Init();
        }
        
        return pName != null && references.ContainsKey(pName) ? references[pName] : null; 
    }
    
    /// <summary>
    /// Searches only open instances, front of the list first, comparing their Dialog.name fields. A
    /// null name or no match returns null.
    /// </summary>
    public Dialog GetActiveFromName (string pName)
    {
        int i;
        Dialog dialog = null;

        if (pName != null)
        {
            for (i = 0; i < dialogs.Count; i++)
            {
                if (dialogs[i].name == pName)
                {
                    dialog = dialogs[i];
                    break;
                }
            }
        }
        
        return dialog;
    }
    
    void Set(Dialog pDialog)
    {
        // Moves pDialog to the end of the list so it becomes topmost; the list must be non-empty,
        // which Open ensures by adding first. Set then calls Populate, so the dialog has its
        // manager before Open(Dialog) calls dialog.Open, and refreshes layout, blocker, overlay
        // and pause in that order.
        if (dialogs[dialogs.Count - 1] != pDialog)
        {
            dialogs.Remove(pDialog);
            
            dialogs.Add(pDialog);
        }
        
        active = pDialog;

        // Layer
        if (pDialog.setLayerRecursively && layer >= 0)
        {
            // Setting the layer after instantiation makes the dialog visible to this manager's
            // camera, whose mask Init limited to that layer.
            UnityHelper.SetLayerRecursively(pDialog.gameObject, layer);
        }

        // Dialog
        pDialog.Populate(this);

        // Positions the dialogs in from back to front
        Arrange();

        // Blocker
        Blocker_Refresh();

        // Overlay
        Overlay_Refresh();

        // Pause
        RefreshPause();
    }

    /// <summary>
    /// Walks the list from back to front, subtracting padding and depth.from before placing each
    /// dialog and depth.distance after it. With two dialogs of from 0 and distance 10, the first
    /// gets z -5 and the running z becomes -15, and the second gets -20. Later entries always end
    /// up at a lower z.
    /// </summary>
    protected virtual void Arrange()
    {
        // Arrange the items in the order they represent in the dialogs container
        int i;
        
        float z = 0f;
        
        for (i = 0; i < dialogs.Count; i++)
        {
            // Padding
            z -= DEPTH_PADDING;
            
            // Depth From
            z -= dialogs[i].depth.from;
            
            // Set
            Vector3 position = dialogs[i].transform.localPosition;
            // Only z changes; x and y keep the dialog's own local position.
            position.z = z;
            
            dialogs[i].transform.localPosition = position;

            // Z Advance
            z -= dialogs[i].depth.distance;
        }
    }
    
    /// <summary>
    /// The scan stops at the first pause flag from the top, so any stacked dialog with pause keeps
    /// the scene paused. When none has it, the scene is resumed.
    /// </summary>
    void RefreshPause()
    {
        int i;
        bool pauseNeeded = false;
        
        // Iterate
        for (i = dialogs.Count - 1; i >= 0; i--)
        {
            if (dialogs[i].pause)
            {
                pauseNeeded = true;
                break;
            }
        }
        
        // Without a current scene nothing is paused or resumed, and the pause need is simply
        // dropped.
        if (Global.scene)
        {
            if (pauseNeeded && !Global.scene.paused)
            {
                Global.scene.Pause();
            }
            else if (!pauseNeeded && Global.scene.paused)
            {
                Global.scene.Resume();
            }
        }
    }

    /// <summary>
    /// Looks the name up in source first and then in resources. A name found in neither returns
    /// null without instantiating anything.
    /// </summary>
    public Dialog Open(string pDialogName)
    {
        Dialog prefab = null;
        DialogResource resource = null;
        Dialog dialog = null;
        bool fromResources = false;

        prefab = GetSourceFromName(pDialogName);
        if (prefab == null)
        {
            resource = resources.Find(delegate(DialogResource oFind)
            {
                return oFind.name == pDialogName;
            });
             
            if (resource != null)
            {
                // The flag is passed on so the new instance unloads unused assets when it is
                // destroyed.
                prefab = (Resources.Load(resource.path) as GameObject).GetComponent<Dialog>();
                fromResources = true;
            }
        }
        
        if (prefab != null)
        {
            dialog = Open(prefab, fromResources);
        }
        
        return dialog;
    }

    /// <summary>
    /// Returns the new instance, or null when pDialogSource is null. Each call instantiates a new
    /// copy, so opening the same prefab twice stacks two dialogs.
    /// </summary>
    public Dialog Open(Dialog pDialogSource, bool pFromResources = false)
    {
        Dialog dialog = null;

        if (pDialogSource != null)
        {
            dialog = (GameObject.Instantiate(pDialogSource.gameObject) as GameObject).GetComponent<Dialog>();
            dialog.transform.parent = this.transform;
            
            if (!dialogs.Contains(dialog))
            {
                dialogs.Add(dialog);
            }

            dialog.resourceAsset = pFromResources;
        
            active = dialog;
            
            // Set runs before dialog.Open, so the dialog is already stacked, arranged and
            // populated when Open may synchronously call Opened.
            Set(dialog);

            dialog.Open();
        }
        
        return dialog;
    }

    /// <summary>
    /// With an empty stack nothing happens.
    /// </summary>
    public void Close()
    {
        if (dialogs.Count > 0)
        {
            Close(dialogs[dialogs.Count - 1]);
        }
    }

    public void Close(string pDialogName)
    {
        Dialog dialog = GetActiveFromName(pDialogName);
        if (dialog != null)
        {
            Close(dialog);
        }
    }

    /// <summary>
    /// Dialogs not in this manager's stack are ignored, which also makes a repeated close of a
    /// removed dialog a no-op.
    /// </summary>
    public void Close(Dialog oDialog)
    {
        if (dialogs.Contains(oDialog))
        {
            oDialog.Close();
        }
    }

    internal void OnOpened(Dialog pDialog)
    {

    }

    /// <summary>
    /// Called from Dialog.Closed. Removing the dialog and making the new last entry active, or null
    /// when the stack is empty, is followed by the same layout, blocker, overlay and pause refresh
    /// as Set.
    /// </summary>
    internal void OnClosed(Dialog pDialog)
    {
        dialogs.Remove(pDialog);

        active = (dialogs.Count > 0) ? dialogs[dialogs.Count - 1] : null;

        Arrange();

        Blocker_Refresh();

        Overlay_Refresh();

        RefreshPause();
    }
    
    /// <summary>
    /// Uses the first DialogBlocker found among the children; without one, all blocker calls become
    /// no-ops.
    /// </summary>
    void Blocker_Init()
    {
        blocker = GetComponentInChildren<DialogBlocker>();
        if (blocker != null)
        {
            blocker.Init(this);

            // Layer
            if (layer >= 0)
            {
                UnityHelper.SetLayerRecursively(blocker.gameObject, layer);
            }
        }
        else
        {
            Debug.Log("No blocker found");
        }

        Blocker_Hide();
    }
    
    void Blocker_Show()
    {
        if (blocker != null)
        {
            blocker.Show();
        }
    }
    
    void Blocker_Hide()
    {
        if (blocker != null)
        {
            blocker.Hide();
        }
    }
    
    /// <summary>
    /// The blocker is hidden first and re-shown only for the topmost dialog with blocker set, which
    /// keeps one InputManager registration at most. For a dialog at z -20 with from 0, z becomes
    /// -20 + 0 + 2.5 = -17.5, inside the padding gap between it and the dialog behind.
    /// </summary>
    void Blocker_Refresh()
    {
        Blocker_Hide();
        
        int i;
        for (i = dialogs.Count - 1; i >= 0; i--)
        {
            if (dialogs[i].blocker)
            {
                Blocker_Show();

                // Position
                if (blocker == null) break;
                Vector3 position = blocker.transform.localPosition;
                position.z = dialogs[i].transform.localPosition.z + dialogs[i].depth.from + (DEPTH_PADDING / 2f);
                blocker.transform.localPosition = position;

                break;
            }
        }
    }
    
    void Overlay_Init()
    {
        overlay = GetComponentInChildren<DialogOverlay>();
        if (overlay != null)
        {
            overlay.Init(this);

            // Layer
            if (layer >= 0)
            {
                UnityHelper.SetLayerRecursively(overlay.gameObject, layer);
            }
        }
        
        Overlay_Hide();
    }
    
    void Overlay_Open()
    {
        if (overlay != null)
        {
            overlay.Open();
        }
    }
    
    void Overlay_Close()
    {
        if (overlay != null)
        {
            overlay.Close();
        }
    }
    
    /// <summary>
    /// Sets the state to Closed directly, without the close animation, so the next Overlay_Refresh
    /// that needs it will open it again.
    /// </summary>
    void Overlay_Hide()
    {
        if (overlay != null)
        {
            overlay.Hide();
            overlay.state = DialogOverlay.State.Closed;
        }
    }
    
    void Overlay_Refresh()
    {
        Overlay_Refresh(null);

    }

    /// <summary>
    /// pException lets one dialog be ignored in the scan. The overlay is moved to the topmost
    /// dialog with overlay set, using the same offset as the blocker.
    /// </summary>
    void Overlay_Refresh(Dialog pException)
    {
        int i;
        bool overlayNeeded = false;
        
        // Iterate
        if (overlay != null)
        {
            for (i = dialogs.Count - 1; i >= 0; i--)
            {
                if (pException != dialogs[i] && dialogs[i].overlay)
                {
                    overlayNeeded = true;
                    
                    Vector3 position = overlay.transform.localPosition;
                    position.z = dialogs[i].transform.localPosition.z + dialogs[i].depth.from + (DEPTH_PADDING / 2f);
                    overlay.transform.localPosition = position;

                    break;
                }
            }
            
            if (overlayNeeded)
            {
                // Open is requested only from Closed or Closing, so a refresh while it is already
                // opening does not restart the animation.
                if (overlay.state == DialogOverlay.State.Closed || overlay.state == DialogOverlay.State.Closing)
                {
                    Overlay_Open();
                }
            }
            
            if (!overlayNeeded)
            {
                // Close is requested only from Open or Opening, which mirrors the open check.
                if (overlay.state == DialogOverlay.State.Open || overlay.state == DialogOverlay.State.Opening)
                {
                    Overlay_Close();
                }
            }
        }
    }

    /// <summary>
    /// Events
    /// </summary>
    void Events_Set()
    {
        EventObject e;

        // Registration with global scope happens before AddListener, so the listeners attach to
        // events that already have that scope.
        if (global)
        {
            if (eventNameOpen.Length > 0)
            {
                e = EventManager.RegisterEvent(eventNameOpen);
                e.scope = EventManager.EventScope.Global;
            }
            
            if (eventNameClose.Length > 0)
            {
                e = EventManager.RegisterEvent(eventNameClose);
                e.scope = EventManager.EventScope.Global;
            }
        }

        // Open
        if (eventNameOpen.Length > 0)
        {
            EventManager.AddListener(eventNameOpen, Event_Open);
        }
        
        // Close
        if (eventNameClose.Length > 0)
        {
            EventManager.AddListener(eventNameClose, Event_Close);
        }
    }

    void Events_Clear()
    {
        if (eventNameOpen.Length > 0)
        {
            EventManager.RemoveListener(eventNameOpen, Event_Open);
        }
        
        if (eventNameClose.Length > 0)
        {
            EventManager.RemoveListener(eventNameClose, Event_Close);
        }
    }

    /// <summary>
    /// The payload must be a dialog name; a non-string payload gives null, which Open(string)
    /// resolves to no dialog.
    /// </summary>
    void Event_Open(object pData)
    {
        string dialogName = pData as string;

        Open(dialogName);
    }

    /// <summary>
    /// A Dialog payload closes that instance, a string closes the first open dialog with that name,
    /// and any other payload, including null, closes the topmost dialog.
    /// </summary>
    void Event_Close(object pData)
    {
        string dialogName = pData as string;
        Dialog instance = pData as Dialog;

        if (instance != null)
        {
            Close(instance);
        }
        else if (dialogName != null)
        {
            Close(dialogName);
        }
        else
        {
            Close();
        }
    }
}
