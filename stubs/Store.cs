// Stand-in for the app store's billing (in-app purchases behind the phone's JNI calls InAppInit/InAppBuyItem):
// the store never pays. A purchase request is answered, as the phone's billing helper answers a failed payment,
// with the failure report sent to the game's "Google" object, so the game takes its own cancel path. Only a
// test's own call may deliver the paid callback (Google.ConsumeComplete).
using UnityEngine;

namespace StandIn
{
	public static class Store
	{
		/// The report the billing helper sends to Google.Log when a payment fails (the text the game compares).
		public const string PaymentFailed = "결제실패";

		internal static void Answer(string method, object[] args)
		{
			if (method != "InAppBuyItem") { return; }
			GameObject google = GameObject.Find("Google");
			if (google != null) { google.SendMessage("Log", PaymentFailed); }
		}
	}
}
