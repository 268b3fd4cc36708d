/*
 * Ribbon showing one ability icon; its sprite is swapped by name.
 */
using UnityEngine;

public class AbilityRibbon : MonoBehaviour
{
	public tk2dSprite icon;
	
	public GameObject leftContent;
	
	public void Set(string xName)
	{
		icon.SetSprite(xName);
	}
}
