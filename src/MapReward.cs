/*
 * Tappable coin or pelt on the map. Pressing it adds currency by type, saves, asks the UI to
 * refresh, plays Collect and schedules destruction after collectFXLength. If not collected within
 * lifeSpam seconds, it plays Die and is destroyed after deathFXLength.
 */
using UnityEngine;

public class MapReward : MonoBehaviour
{
    public float rewardAmount = 1;
    public float lifeSpam = 7.5f;

    public enum Type
    {
        None,
        Coin,
        Pelt
    }
    public Type type;

    Animator anim;

    float lifeSpamTimer;

    float lerpValue;

    public GameUIButtonScaleDown oButton;

    public float collectFXLength = 1f;
    public float deathFXLength = 1f;

    bool collected; //is rewar collected;

    Global.WaitItem waitHandle;

    void Start()
    {
        anim = GetComponent<Animator>();
        Events_Set();
    }

    void OnDestroy(){
        Global.instance.Wait_Remove(waitHandle);
        Events_Clear();
    }

    void Update()
    {
        lifeSpamTimer += Time.deltaTime;
        if (lifeSpamTimer >= lifeSpam)
        {
            // Once collected, no Die plays; the timer keeps cycling until the scheduled Suicide
            // destroys the object.
            if(!collected){
                anim.SetTrigger("Die");
                waitHandle = Global.instance.Wait(deathFXLength, Suicide);
            }
            Events_Clear();
            lifeSpamTimer = 0;
        }
    }

    void Suicide()
    {
        // Unity's overloaded null check treats a destroyed object as null.
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    void Events_Set()
    {
        oButton.__pressed += Event_Collect;
    }

    void Events_Clear()
    {
        oButton.__pressed -= Event_Collect;
    }

    void Event_Collect(GameObject pCaller)
    {
        //Coin item
        if (type == Type.Coin)
        {
            GlobalReference.data.player.coins += rewardAmount;
        }
        //Pelt item
        else if (type == Type.Pelt)
        {
            // Pelts truncate the float amount, so 2.9 adds 2; Type None adds nothing but still
            // saves and plays Collect.
            GlobalReference.data.player.premiumCurrency += (int)rewardAmount;
        }
        GlobalReference.data.Save();
        EventManager.Get("UI UPDATE CURRENCY").Call(true);
        collected = true;
        anim.SetTrigger("Collect");
        waitHandle = Global.instance.Wait(collectFXLength, Suicide);
        // Unsubscribing after the first press prevents a second collection during the collect
        // effect.
        Events_Clear();
    }
}
