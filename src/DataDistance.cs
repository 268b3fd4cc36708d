/// <summary>
/// Serializable run distance for one character type.
/// </summary>
[System.Serializable]
public class DataDistance
{
	public CharacterManager.Type type;
	public int distanceRun;
}
