/*
 * Serializable record of one friend's score, picture URL, local position and which side it is
 * shown on.
 */
using UnityEngine;

[System.Serializable]
public class FacebookFriendData
{
	public string friendScore;
	public string friendPictureURL;
	public Vector3 _localPosition;
	public bool presentedOnLeftSide;
}
