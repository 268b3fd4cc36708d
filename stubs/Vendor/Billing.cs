// Stands in for Prime31's Google Play in-app billing plugin (GoogleIAB): no store here, so a purchase comes back unpaid unless a test called PayNext before it.
using System;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		private static bool payNext;

		public static void init(string pPublicKey)
		{
		}

		public static void purchaseProduct(string pSku, Action<bool> pCompleted)
		{
			bool paid = payNext;
			payNext = false;
			Debug.Log("GoogleIAB purchase " + pSku + (paid ? ": paid" : ": unpaid"));
			// Calls back before returning; a real store purchase finishes later.
			pCompleted(paid);
		}

		public static void PayNext()
		{
			payNext = true;
		}
	}
}
