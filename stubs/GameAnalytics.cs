// Stand-in for the GameAnalytics SDK: prints each design event.
namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName) { System.Console.WriteLine("analytics: " + eventName); }
	}
}
