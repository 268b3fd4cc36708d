/*
 * Fish that switches between a charged phase (chargedTime) and an uncharged one (chargeTime) and
 * shows chargedGO while charged. If it is tagged while charged, it cancels tagging, stays alive
 * and shocks the player. The charge sound is replayed each time it ends, for as long as the fish
 * stays charged.
 */
using UnityEngine;

public class UnderwaterFish_Electra : UnderwaterFish 
{
	private float timer;
	public float chargeTime = 2f;
	public float chargedTime = 0.5f;
	public GameObject chargedGO;
	
	private bool charged = true;
	
	private AudioPlayer chargeAudio;

	public UnderwaterFish_Electra() {}
	
	protected override void Awake ()
	{
		base.Awake ();
		chargedGO.SetActive(charged);
	}
	
	void Update ()
	{
		if(!markedToCatch)
		{
			HandleShockState();
			Shock();
		}
		
		if(charged)
		{
			if(chargeAudio != null)
			{
				if(!chargeAudio.playing)
				{
					PlayChargeAudio();
				}
			}
			else
			{
				PlayChargeAudio();
			}
		}
	}
	
	private void HandleShockState()
	{
		timer += Time.deltaTime;
		// It starts charged. With the defaults, it goes uncharged after 0.5 s and charged again 2
		// s later, with the timer reset at each switch.
		if(charged && timer>= chargedTime)
		{
			ResetChargedState();
		}
		else if(!charged && timer >= chargeTime)
		{
			ResetChargedState();
		}
	}
	
	private void ResetChargedState()
	{
		charged = !charged;
		timer = 0;
		chargedGO.SetActive(charged);
	}
	
	private void Shock()
	{
		if(charged && GetTaggedValue())
		{
			// Passing false cancels the tagging but keeps the fish alive.
			base.KillAndUpdateTagged(false);
		   	PlayGlobal.characterManager.character.ShockPlayer();
		}
	}
	
	private void PlayChargeAudio()
	{
		chargeAudio = GlobalReference.audio.PlayClip("FISH ELECTRA CHARGE", "SFX");
	}
	
}
