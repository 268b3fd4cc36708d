/*
 * Wraps Facebook calls made through Prime31: login, the invite and share dialogs, score posting,
 * and a scores graph request. The scores reply is parsed into FacebookFriendData entries stored in
 * a list. The global friends-list event then fires with that list. Whichever instance runs Awake
 * last becomes the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class FaceBookScorePostManager : MonoBehaviour
{
	public static FaceBookScorePostManager instance;

	private static readonly string[] READ_PERMISSIONS = new string[] { "public_profile", "user_friends" };

	public bool ranFirstRun;
	public bool sharing;
	public int lastRunDistance;

	private List<FacebookFriendData> friends = new List<FacebookFriendData>();
	private EventObject friendsListPopulated;

	private void Awake()
	{
		instance = this;

		friendsListPopulated = EventManager.RegisterEvent(PlayGlobal.FB_FRIENDS_LIST_POPULATED);
		// Global scope keeps this event and its listeners when the Scene scope is flushed.
		friendsListPopulated.scope = EventManager.EventScope.Global;
	}

	public void LogInToFacebook()
	{
		FacebookCombo.login();
	}

	public void LogInToFacebookWithReadPermissions()
	{
		FacebookCombo.loginWithReadPermissions(READ_PERMISSIONS);
	}

	public void InviteToFacebook()
	{
		Dictionary<string, string> options = new Dictionary<string, string>();
		options.Add("message", "Come roll the log with me!");
		FacebookCombo.showDialog("apprequests", options);
	}

	public void ShareScoreToFacebook()
	{
		Dictionary<string, string> options = new Dictionary<string, string>();
		options.Add("link", GlobalReference.purchases.GetMarketplaceURL());
		// The message includes the last run distance.
		options.Add("description", "I just ran " + lastRunDistance + "M!");
		FacebookCombo.showDialog("feed", options);

		sharing = false;
	}

	public void SetUserHighScore(int pScore)
	{
		Prime31.Facebook.instance.postScore(pScore, Event_ScorePosted);
	}

	public void UserGraphRequest()
	{
		Prime31.Facebook.instance.graphRequest("app/scores", Event_Scores);
	}

	public List<FacebookFriendData> GetFaceBookFriendsData()
	{
		return friends;
	}

	private void Event_ScorePosted(bool pSuccess)
	{
		Debug.Log("Facebook score " + (pSuccess ? "posted" : "not posted"));
	}

	private void Event_Scores(string pError, object pResult)
	{
		if (pError != null)
		{
			Debug.Log("Facebook scores: " + pError);
			return;
		}

		// The list is cleared before refilling, so repeated requests don't duplicate friends.
		friends.Clear();

		// Expects a dictionary whose "data" entry is a list of score records. Each record has a
		// "score" value and a "user" dictionary holding an "id".
		List<object> scores = (pResult as Dictionary<string, object>)["data"] as List<object>;
		for (int i = 0; i < scores.Count; i++)
		{
			Dictionary<string, object> score = scores[i] as Dictionary<string, object>;
			FacebookFriendData friend = new FacebookFriendData();
			friend.friendScore = score["score"].ToString();
			// Builds the picture address from the user's id.
			friend.friendPictureURL = "https://graph.facebook.com/" + (score["user"] as Dictionary<string, object>)["id"] + "/picture";
			friends.Add(friend);
		}

		// Listeners receive the same list instance that GetFaceBookFriendsData returns.
		friendsListPopulated.Call(friends);
	}
}
