// Stand-in for Prime31's Facebook plugin (FacebookCombo, FacebookManager) and the P31 namespaces the game imports: no session, log-in fails.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error(string pMessage) { message = pMessage; }
		public override string ToString() { return message; }
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<P31Error> dialogFailedEvent;

		internal static void LoginFailed(string pMessage) { if (loginFailedEvent != null) loginFailedEvent(new P31Error(pMessage)); }
		internal static void DialogFailed(string pMessage) { if (dialogFailedEvent != null) dialogFailedEvent(new P31Error(pMessage)); }
	}

	public static class FacebookCombo
	{
		public static bool isSessionValid() { return false; }
		public static void login() { FacebookManager.LoginFailed("Facebook is not available"); }
		public static void loginWithReadPermissions(string[] pPermissions) { FacebookManager.LoginFailed("Facebook is not available"); }
		public static void showDialog(string pDialogType, Dictionary<string, string> pOptions) { FacebookManager.DialogFailed("no active session"); }
	}
}

namespace P31RestKit
{
	internal static class Namespace { }
}

namespace P31.Utilities
{
	internal static class Namespace { }
}

namespace P31.ThirdDimension
{
	internal static class Namespace { }
}
