/*
 * Serializable character entry with its price, ownership flags and list of costumes.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataCharacter
{
	public string uid;
	public string name;
	public string description;
	public string icon;
	public string resourceGame;
	public string costumeDefault;

	public CharacterManager.Type type;

	public int cost;
	public bool isPremium;
	public bool owned;

	public List<DataCostume> costumes = new List<DataCostume>();
}
