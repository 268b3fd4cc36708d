/// <summary>
/// Serializable costume entry with its number, price and ownership.
/// </summary>
[System.Serializable]
public class DataCostume
{
	public string uid;
	public string name;
	public string description;
	public string icon;

	public int CostumeNumber;

	public int cost;
	public bool isPremium;
	public bool owned;
}
