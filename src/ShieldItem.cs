/// <summary>
/// Serializable store entry for a shield: active flag, cost, charge count, name and description.
/// </summary>
[System.Serializable]
public class ShieldItem
{
	public bool active;
	public int cost;
	public int shieldCharges;
	public string name;
	public string description;
}
