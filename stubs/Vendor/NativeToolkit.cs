// Stand-in for NativeToolkit's local notifications: accepted; nothing is shown.
public static class NativeToolkit
{
	public static void ScheduleLocalNotification(string pTitle, string pMessage, int pId = 0, int pDelayInMinutes = 0, string pSound = "default_sound", bool pVibrate = false, string pSmallIcon = "ic_notification", string pLargeIcon = "ic_notification_large") { }
	public static void ClearAllLocalNotifications() { }
}
