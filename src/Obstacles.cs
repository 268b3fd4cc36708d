/// <summary>
/// Serializable spawn entry: obstacle kind, resource string and spawn percentage.
/// </summary>
[System.Serializable]
public class Obstacles
{
	public enum Type
	{
		Fish,
		Obstacle,
		Wind
	}

	public Type type;
	public string resource;
	public int spawnPercentage;
}
