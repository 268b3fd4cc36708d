/// <summary>
/// Serializable bonus level with activation, replay cooldown and cost, duration and coin drops.
/// </summary>
[System.Serializable]
public class DataLevelBonus
{
	public string name;
	public string description;

	public float activeDistance;
	public bool active;

	public bool freePlayAvailable;
	public int cooldownInHours;
	public long lastPlayedTime;
	public float replayCost;

	public float bonusLevelDuration;
	public Range coinDropRange;
}
