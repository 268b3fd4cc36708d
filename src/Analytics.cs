/*
 * Keeps static session and run counters and reports events by writing them to the Unity log. The
 * first-occurrence submitter reports only while its PlayerPrefs key is missing, and the lifetime
 * submitter counts calls across sessions in PlayerPrefs. InitRunAnalytics counts a new play and
 * zeroes the run counters, and the run submitters label each value with that play number.
 */
using UnityEngine;

public static class Analytics
{
	public static string characterName = string.Empty;

	public static int playsThisSession;
	public static int gameStarts;
	public static int gameExitCount;
	public static int mainMenuViews;
	public static int mapViews;
	public static int storeViews;
	public static int settingsViewCount;
	public static int store_Enter_Count;
	public static int store_Abilities_Section_Times_Entered;
	public static int store_Character_Section_Times_Entered;
	public static int store_Outfitss_Section_Times_Entered;
	public static int currencyShopEntrance;
	public static int facebookConnectSelected;
	public static int facebookDisconnectSelected;
	public static int ReplayViewsThisSession;
	public static int payForAdRemovalSelectCount;
	public static int coinMltiplyDisplays;
	public static int coinmultiplySelections;
	public static int savesUsedThisSession;

	public static int savesUsedThisRun;
	public static int videosViewedDuringRun;
	public static int videoViewsCompletedDuringRun;
	public static int birds_Collected;
	public static int dive_Count;
	public static int underWaterCoins;
	public static int totalCoins;
	public static int Starting_UnderWater_Coin_Count;

	/// <summary>
	/// Holds Time.time at the last ResetAreaTimer; GameAreaTimer gives seconds since then, or since
	/// start-up if it was never reset.
	/// </summary>
	private static float areaTime;

	public static float GameAreaTimer
	{
		get { return Time.time - areaTime; }
	}

	public static void ResetAreaTimer()
	{
		areaTime = Time.time;
	}

	public static void Submit_Event_WithoutValue(string category, string action, string label)
	{
		Debug.Log("Analytics : " + category + " : " + action + " : " + label);
	}

	public static void Submit_Event_WithValue(string pCategory, string pAction, int pValue, string pLabel)
	{
		Debug.Log("Analytics : " + pCategory + " : " + pAction + " : " + pValue + " : " + pLabel);
	}

	public static void Submit_Event_First_Occurence(string pCategory, string pAction, string pLabel, string pKey)
	{
		// Uses action plus label when pKey is empty, e.g. "Jump" and "A" give "ANALYTICS JumpA".
		// Once the key is stored, later calls return without logging.
		string key = "ANALYTICS " + (pKey.Length > 0 ? pKey : pAction + pLabel);
		if (PlayerPrefs.HasKey(key)) return;

		PlayerPrefs.SetInt(key, 1);
		Submit_Event_WithoutValue(pCategory, pAction, pLabel);
	}

	public static void Submit_Event_LifeTime_Value(string pCategory, string pAction, string pLabel, string pKey, int pValue, bool pAppendCount)
	{
		string key = "ANALYTICS " + (pKey.Length > 0 ? pKey : pAction);
		int count = PlayerPrefs.GetInt(key, 0) + 1;
		PlayerPrefs.SetInt(key, count);
		// The stored count rises by one per call and is sent as the value; with pAppendCount, the
		// third call for action "Store" sends "Store3".
		Submit_Event_WithValue(pCategory, pAppendCount ? pAction + count : pAction, count, pLabel);
	}

	public static void InitRunAnalytics()
	{
		playsThisSession++;
		dive_Count = 0;
		underWaterCoins = 0;
		birds_Collected = 0;
		ResetRunAnalytics();
	}

	public static void SubmitRunAnalytics()
	{
		// The play number is the label, so runs within one session can be told apart.
		Submit_Event_WithValue("PLAY", "Run Dives", dive_Count, playsThisSession.ToString());
		Submit_Event_WithValue("PLAY", "Run Birds Collected", birds_Collected, playsThisSession.ToString());
		Submit_Event_WithValue("ECONOMY", "Run Underwater Coins", underWaterCoins, playsThisSession.ToString());
	}

	public static void SubmitRunCoinCounts()
	{
		Submit_Event_WithValue("ECONOMY", "Run Coins", totalCoins, playsThisSession.ToString());
	}

	public static void ResetRunAnalytics()
	{
		savesUsedThisRun = 0;
		videosViewedDuringRun = 0;
		videoViewsCompletedDuringRun = 0;
		totalCoins = 0;
	}
}
