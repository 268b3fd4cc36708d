/// <summary>
/// Serializable holder of zone profiles, plus an easy, medium and hard difficulty enum.
/// </summary>
[System.Serializable]
public class ZoneManager
{
	public enum zoneDifficulties
	{
		EASY,
		MEDIUM,
		HARD
	}

	public ZoneProfileData[] zoneProfiles;
}
