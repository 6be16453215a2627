// Stand-in for the Heyzap ad network: a rewarded ad is always ready and, shown, is watched to the end at once.
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void ShowMediationTestSuite() { Console.WriteLine("ads: mediation test suite opened"); }
	}

	public static class HZIncentivizedAd
	{
		static Action<string, string> listener;

		public static bool IsAvailable() => true;
		public static void SetDisplayListener(Action<string, string> displayListener) { listener = displayListener; }

		public static void Show()
		{
			Console.WriteLine("ads: rewarded ad shown");
			listener?.Invoke("incentivized_result_complete", "");
		}
	}
}
