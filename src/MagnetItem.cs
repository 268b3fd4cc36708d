/// <summary>
/// Serializable store entry for the magnet: active flag, cost, name and description.
/// </summary>
[System.Serializable]
public class MagnetItem
{
	public bool active;
	public int cost;
	public string name;
	public string description;
}
