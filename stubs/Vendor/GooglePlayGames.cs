// Stand-in for Google Play Games (GooglePlayGames): never signed in; calls are accepted, do nothing and report failure.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate() { return Instance; }

		public void Authenticate(Action<bool> pCallback) { pCallback(false); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
		public void ReportScore(long pScore, string pBoard, Action<bool> pCallback) { pCallback(false); }
		public void IncrementAchievement(string pAchievementID, int pSteps, Action<bool> pCallback) { pCallback(false); }
	}
}
