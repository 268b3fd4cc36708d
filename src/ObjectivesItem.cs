/*
 * Shows one player objective as a touch button. Set fills the description, progress and goal texts
 * from the data. Pressing an objective that is ready but not yet completed marks it completed,
 * triggers Complete and holds ready false until CompleteObjective hands the data to the objectives
 * manager. If the item is destroyed while ready is still false, the completed flag is rolled back.
 */
using UnityEngine;

public class ObjectivesItem : InputColliderTouchButton
{
    public DataPlayerObjective data;
    public TMPro.TextMeshPro textDescription;
    public TMPro.TextMeshPro textAchieved;
    public TMPro.TextMeshPro textGoal;
    public GameObject complete;
    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public bool ready = true;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    protected override void Start()
    {
        base.Start();
    }

    private void OnDestroy()
    {
        // ready is false only between the press and CompleteObjective, so destruction in that
        // window undoes a completion the manager never received.
        if (!ready)
        {
            if (data.completed)
            {
                data.completed = false;
            }
        }
    }

    public void Set(DataPlayerObjective pData)
    {
        data = pData;

        UpdateInfo();

        if (data.readyToComplete)
        {
            animator.SetTrigger("Ready");
        }
    }

    private void UpdateInfo()
    {
        textDescription.text = data.description;
        // The "###" placeholder becomes the goal; for jump objectives "***" becomes the fish name
        // below.
        textDescription.text = textDescription.text.Replace("###", data.goal.ToString());
        textAchieved.text = data.count.ToString();
        textGoal.text = data.goal.ToString();

        if (data.type == DataObjectives.Type.JumpSpecific)
        {
            DataPlayerObjective_JumpSpecific jumpData = data as DataPlayerObjective_JumpSpecific;

            textDescription.text = textDescription.text.Replace("***", jumpData.fishName);
        }
        else if (data.type == DataObjectives.Type.Run)
        {
            DataPlayerObjective_Run runData = data as DataPlayerObjective_Run;

            // Run and coin objectives show their own counters, formatted without decimals, in
            // place of count.
            textAchieved.text = runData.runCount.ToString("0");
        }
        else if (data.type == DataObjectives.Type.Coin)
        {
            DataPlayerObjective_Coin coinData = data as DataPlayerObjective_Coin;

            textAchieved.text = coinData.coinCount.ToString("0");
        }
        else if (data.type == DataObjectives.Type.Dive)
        {
            if (data.goal == 1)
            {
                // With a goal of exactly one, the wording is made singular.
                textDescription.text = textDescription.text.Replace("TIMES", "TIME");
            }
        }
        else if (data.type == DataObjectives.Type.StaticZone)
        {
            if (data.goal == 1)
            {
                textDescription.text = textDescription.text.Replace("ZONES", "ZONE");
            }
        }
        else if (data.type == DataObjectives.Type.MovingZone)
        {
            if (data.goal == 1)
            {
                textDescription.text = textDescription.text.Replace("ZONES", "ZONE");
            }
        }

        if (data.readyToComplete)
        {
            complete.SetActive(true);
        }
    }

    protected override void Input_Pressed()
    {
        base.Input_Pressed();

        // The completed check stops a second press from repeating the completion.
        if (data.readyToComplete && !data.completed)
        {
            GlobalReference.audio.PlayClip("OBJECTIVES PARTICLE", "SFX");

            animator.SetTrigger("Complete");
            data.completed = true;

            ready = false;
        }
    }

    public void PlayShakeSFX()
    {
        GlobalReference.audio.PlayClip("OBJECTIVES SHAKE", "SFX");
    }

    private void PlayDisappearSFX()
    {
        GlobalReference.audio.PlayClip("OBJECTIVES DISAPPEAR", "SFX");
    }

    private void CompleteObjective()
    {
        ready = true;

        GlobalReference.objectivesManager.CompleteObjective(data);
    }
}
