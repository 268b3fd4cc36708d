/*
 * Objectives panel. On open it registers with the objectives manager and creates one
 * ObjectivesItem per incomplete player objective, stacked by each objective's order in a
 * three-slot array. RefreshObjective replaces the item in one slot with the incomplete objective
 * that has that order and plays its In animation. After SetCloseAutomatically, Update closes the
 * panel after closeTimeThreshold seconds of play, or at once if the game is not Playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayDialogs_DynamicObjectives : Dialog
{
    private const float ITEMXPOSITION = 0f;
    private const float ITEMYPOSITION = -91.25f;
    private const float ITEMZPOSITION = -2f;

    public GameObject       objectivesContainer;
    [HideInInspector]
    public ObjectivesItem[] activeObjectives = new ObjectivesItem[3];
    public float            closeTimeThreshold = 3.5f;
    private bool            closeAutomatically;
    private float           closeTimer;
    private int             completedIndex;

    public void Start()
    {
    }

    private void Update()
    {
        if (closeAutomatically)
        {
            if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
            {
                // Time accumulates only while the game is Playing.
                closeTimer += Time.deltaTime;

                if (closeTimer >= closeTimeThreshold)
                {
                    closeTimer = 0f;
                    Close();
                    closeAutomatically = false;
                }
            }
            else
            {
                // Outside the Playing state the panel closes at once instead of waiting for the
                // timer.
                Close();
                closeAutomatically = false;
            }
        }
    }

    public override void Open()
    {
        base.Open();
        GlobalReference.objectivesManager.dialog = this;
        GlobalReference.audio.PlayClip("OBJECTIVES IN", "SFX");
        SetupObjectives();
    }

    public override void Close()
    {
        base.Close();
        GlobalReference.audio.PlayClip("OBJECTIVES OUT", "SFX");
    }

    public void SetCloseAutomatically()
    {
        closeAutomatically = true;
    }

    private void SetupObjectives()
    {
        // Completed objectives are left out; each remaining one fills the slot given by its order.
        List<DataPlayerObjective> incomplete = GlobalReference.data.player.objectives.FindAll(delegate(DataPlayerObjective oFind) { return !oFind.completed; });

        for (int i = 0; i < incomplete.Count; i++)
        {
            RenderObjectives(incomplete[i]);
        }
    }

    private void SetupSpecificObjectives(int pIndex)
    {
        List<DataPlayerObjective> incomplete = GlobalReference.data.player.objectives.FindAll(delegate(DataPlayerObjective oFind) { return !oFind.completed; });

        for (int i = 0; i < incomplete.Count; i++)
        {
            if (incomplete[i].order == pIndex)
            {
                RenderObjectives(incomplete[i]);
                // Only the first incomplete objective with this order is rendered.
                break;
            }
        }

        GlobalReference.audio.PlayClip("OBJECTIVES APPEAR", "SFX");
        activeObjectives[pIndex].animator.SetTrigger("In");
    }

    private void RenderObjectives(DataPlayerObjective pObjective)
    {
        ObjectivesItem instance = Instantiate(GlobalReference.objectivesManager.objectivesSource).GetComponent<ObjectivesItem>();

        instance.Set(pObjective);
        instance.transform.parent = objectivesContainer.transform;
        // The vertical offset is order times -91.25: order 0 sits at 0, order 1 at -91.25 and
        // order 2 at -182.5.
        instance.transform.localPosition = new Vector3(ITEMXPOSITION, ITEMYPOSITION * instance.data.order, ITEMZPOSITION);

        activeObjectives[pObjective.order] = instance;
    }

    public void StartRefresh(int pIndex)
    {
        completedIndex = pIndex;
        RefreshObjective(completedIndex);
    }

    public void RefreshObjective(int pIndex)
    {
        ClearSpecificObjective(pIndex);
        SetupSpecificObjectives(pIndex);
    }

    private void ClearObjectives()
    {
        for (int i = 0; i < activeObjectives.Length; i++)
        {
            Destroy(activeObjectives[i].gameObject);
        }
    }

    private void ClearSpecificObjective(int pIndex)
    {
        Destroy(activeObjectives[pIndex].gameObject);
    }

    protected override void Events_Set()
    {
        base.Events_Set();
    }

    protected override void Events_Clear()
    {
        base.Events_Clear();
    }
}
