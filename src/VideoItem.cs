/// <summary>
/// Serializable video reward entry: name, description, booster chance and coin reward range.
/// </summary>
[System.Serializable]
public class VideoItem
{
	public string name;
	public string description;
	public int chanceForBooster;
	public Range coinRewardRange;
}
