// Stand-in for Prime31's Facebook plugin (FacebookCombo, FacebookManager) and the P31 namespaces the game imports: no session, log-in fails.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
	}

	public static class FacebookCombo
	{
		public static bool isSessionValid() { return false; }
		/// <summary>
		/// Opens no session, so sessionOpenedEvent never fires.
		/// </summary>
		public static void login() { }
		public static void loginWithReadPermissions(string[] pPermissions) { }
		public static void showDialog(string pDialogType, Dictionary<string, string> pOptions) { }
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
