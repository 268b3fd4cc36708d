/// <summary>
/// Serializable store entry for a zone boost: active flag, cost, zone multiplier, name and
/// description.
/// </summary>
[System.Serializable]
public class ZoneBoostItem
{
	public bool active;
	public int cost;
	public float zoneMultiplier;
	public string name;
	public string description;
}
