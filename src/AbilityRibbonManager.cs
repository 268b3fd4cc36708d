/*
 * Builds one ribbon under this object for each equipped coin, air and boot item on the player,
 * then lines them up. The first ribbon keeps its screen anchor and serves as the reference. The
 * others lose their anchor and, in a Realign call deferred through Global.instance.Wait, have
 * their left content moved to the reference's x and stacked below it. The three loaded flags make
 * SetRibbonIcon hand out each item once, in coin, air, boot order, so ribbon i gets the i-th
 * equipped item.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbilityRibbonManager : MonoBehaviour
{	
	private const string RIBBON_PATH = "Art/AbilityBuffRibbon";
	private const float Y_OFFSET = -125f;

	private int numEquipedAbilities = 0;
	private float ribbonXposition;
	private Vector3 ribbonPosition = Vector3.zero;
	
	private AbilityRibbon alignementRibbon;
	private List<AbilityRibbon> oAlignees = new List<AbilityRibbon>();
	
	private GameObject ribbonPrefab;
	
	private bool coinRibbonLoaded;
	private bool tankRibbonLoaded;
	private bool bootRibbonLoaded;
	
	void Start()
	{
		numEquipedAbilities = GetNumAbilities();
		// With nothing equipped the prefab is never loaded and the loop below does not run.
		if(numEquipedAbilities > 0) 
		{
			ribbonPrefab = Resources.Load(RIBBON_PATH) as GameObject;
		}
		
		for (int i = 0; i < numEquipedAbilities; i++)
		{
			AbilityRibbon ribbon = GameObject.Instantiate(ribbonPrefab).GetComponent<AbilityRibbon>();
			ribbon.transform.parent = transform;
			ribbon.transform.localPosition = new Vector3(0, 0, -5);
			
			if(i == 0) 
			{
				alignementRibbon = ribbon;
			}
			else 
			{
				// Removing the anchor lets Realign place the followers by hand, relative to the
				// first ribbon.
				Destroy(ribbon.GetComponentInChildren<UIScreenAnchor>());
				oAlignees.Add(ribbon);
			}
			
			SetRibbonIcon(ribbon);
		}
		
		Global.instance.Wait(0.25f, Realign);
	}
	
	private void Realign()
	{
		for (int i = 0; i < oAlignees.Count; i++)
		{
			ribbonPosition.x = alignementRibbon.leftContent.transform.localPosition.x;
			// Stacks downward: follower 0 sits at -125 and follower 1 at -250.
			ribbonPosition.y = (i + 1) * Y_OFFSET;
			oAlignees[i].leftContent.transform.localPosition = ribbonPosition;
		}
	}
	
	private void SetRibbonIcon(AbilityRibbon oRibbon)
	{	
		if(!coinRibbonLoaded && GlobalReference.data.player.coin != null) 
		{
			coinRibbonLoaded = true;
			oRibbon.Set(GlobalReference.data.player.coin + ".png.");
		}
		else if(!tankRibbonLoaded && GlobalReference.data.player.air != null) 
		{
			tankRibbonLoaded = true;
			oRibbon.Set(GlobalReference.data.player.air + ".png.");
		}
		else if(!bootRibbonLoaded && GlobalReference.data.player.boot != null) 
		{
			bootRibbonLoaded = true;
			oRibbon.Set(GlobalReference.data.player.boot + ".png.");
		}
	}
	
	private int GetNumAbilities()
	{
		int count = 0;
		if(GlobalReference.data.player.coin != null) count++;
		if(GlobalReference.data.player.air != null) count++;
		if(GlobalReference.data.player.boot != null) count++;

		return count;
	}
}
