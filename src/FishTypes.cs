/// <summary>
/// Serializable data entry that pairs a Fish.Type with a uid, a name, a resource string and a
/// global unlock distance.
/// </summary>
[System.Serializable]
public class FishTypes
{
	public Fish.Type type;

	public string uid;
	public string name;
	public string resource;

	public float globalUnlockDistance;
}
