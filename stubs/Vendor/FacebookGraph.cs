// Stands in for Prime31's Facebook Graph API helper (Prime31.Facebook): there is no session here, so every request fails.
using System;

namespace Prime31
{
	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public void graphRequest(string pGraphPath, Action<string, object> pCompleted)
		{
			pCompleted("no active session", null);
		}

		public void postScore(int pScore, Action<bool> pCompleted)
		{
			pCompleted(false);
		}
	}
}
