/*
 * Wraps the Google Play Games platform. Start activates it and begins sign-in, and the result sets
 * authenticated and, on success, a saved player flag. Public helpers open the achievement and
 * leaderboard screens, post scores and push incremental achievement steps under fixed string IDs.
 * Each report callback only logs whether the report went through.
 */
using UnityEngine;
using GooglePlayGames;

public class GameServicesManager : MonoBehaviour
{
	/// <summary>
	/// These strings are passed straight to IncrementAchievement as achievement IDs.
	/// </summary>
	public const string ACHIEVEMENT_DISTANCE_RUN = "DISTANCE RUN";
	public const string ACHIEVEMENT_COLLECT_PACKAGES = "COLLECT PACKAGES";
	public const string ACHIEVEMENT_JUMP_ALL_FISH = "JUMP ALL FISH";
	public const string ACHIEVEMENT_DIVING = "DIVING";
	public const string ACHIEVEMENT_COLLECT_FISH = "COLLECT FISH";

	/// <summary>
	/// Mirrors the last sign-in result; the reporting calls below are made whatever its value.
	/// </summary>
	public bool authenticated;

	private void Awake()
	{
		GlobalReference.gameServices = this;
	}

	private void Start()
	{
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.Instance.Authenticate(Event_Authenticated);
	}

	public void Achievements_Show()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	public void Leaderboards_Show()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}

	public void Leaderboards_Set(string pLeaderboard, int pScore, bool pHighScore)
	{
		// The lambda captures the leaderboard ID so the log line can name which report finished.
		PlayGamesPlatform.Instance.ReportScore(pScore, pLeaderboard, (oSuccess) => Event_Reported(pLeaderboard, oSuccess));
	}

	public void Increment_Achievements_Distance_Run()
	{
		Achievements_Increment(ACHIEVEMENT_DISTANCE_RUN, 1);
	}

	public void Increment_Achievements_Progress_Collect_Packages(int pSteps)
	{
		Achievements_Increment(ACHIEVEMENT_COLLECT_PACKAGES, pSteps);
	}

	public void Increment_Achievements_Jump_All_Fish(int pSteps)
	{
		Achievements_Increment(ACHIEVEMENT_JUMP_ALL_FISH, pSteps);
	}

	public void Increment_Achievements_Progress_Diving(int pSteps)
	{
		Achievements_Increment(ACHIEVEMENT_DIVING, pSteps);
	}

	public void Increment_Achievements_Collect_Fish(int pSteps)
	{
		Achievements_Increment(ACHIEVEMENT_COLLECT_FISH, pSteps);
	}

	private void Achievements_Increment(string pAchievement, int pSteps)
	{
		PlayGamesPlatform.Instance.IncrementAchievement(pAchievement, pSteps, (oSuccess) => Event_Reported(pAchievement, oSuccess));
	}

	/// <summary>
	/// On success the flag is also written to the player data and saved, so it persists across
	/// sessions. A failure only clears the in-memory flag and leaves any earlier saved true in
	/// place.
	/// </summary>
	private void Event_Authenticated(bool pSuccess)
	{
		authenticated = pSuccess;

		if (pSuccess)
		{
			GlobalReference.data.player.authorizedGooglePlay = true;
			GlobalReference.data.Save();
		}
	}

	private void Event_Reported(string pName, bool pSuccess)
	{
		Debug.Log("Game services " + pName + (pSuccess ? ": reported" : ": not reported"));
	}
}
