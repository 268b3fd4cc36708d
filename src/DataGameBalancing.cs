/// <summary>
/// Serializable game tuning values: breath, bonus speed, ragdoll forces and duration, underwater
/// fish speeds and counts, meglamuth spawns, and audio-visual progression lists.
/// </summary>
[System.Serializable]
public class DataGameBalancing
{
	/// <summary>
	/// Soundtrack names and background animation speeds; the Play scene sets three of each.
	/// </summary>
	[System.Serializable]
	public class AudioVideoProgressionVars
	{
		public string[] soundTrackNames;
		public float[] bgAnimSpeeds;
	}

	public float breathDistance;
	public float breathDistance_PreTutorial;
	public float defaultBreathTime;
	public float bonusLevelSpeedMultiplier;

	public float physxHorizontalForce;
	public float physxVerticalForce;
	public float ragdollModeDuration;

	public float minigameAnimationSpeed;
	public float comboAirMultiplier;
	public Range underwaterFishSpeed;
	public Range underwaterFishSpeed_Electra;
	public Range numFishUnderwaterOnDive;

	public int meglamuthSpawnChance;
	public Range meglamuthSpawnTime;

	public AudioVideoProgressionVars audioVideoProgressionVars;
}
