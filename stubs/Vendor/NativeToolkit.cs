// Stand-in for NativeToolkit's local notifications: accepted; each scheduled or cleared notification is printed, nothing is shown.
using UnityEngine;

public static class NativeToolkit
{
	public static void ScheduleLocalNotification(string pTitle, string pMessage, int pId = 0, int pDelayInMinutes = 0, string pSound = "default_sound", bool pVibrate = false, string pSmallIcon = "ic_notification", string pLargeIcon = "ic_notification_large")
	{
		Debug.Log("NativeToolkit notification scheduled: " + pTitle + " | " + pMessage.Replace("\n", " ") + " | in " + pDelayInMinutes + " min");
	}

	public static void ClearAllLocalNotifications()
	{
		Debug.Log("NativeToolkit notifications cleared");
	}
}
