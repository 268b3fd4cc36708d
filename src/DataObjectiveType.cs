/// <summary>
/// Serializable objective type with its starting amount and multiplier.
/// </summary>
[System.Serializable]
public class DataObjectiveType
{
	public DataObjectives.Type type;

	public string uid;
	public string name;
	public string description;

	public float startingAmount;
	public float multiplier;
}
