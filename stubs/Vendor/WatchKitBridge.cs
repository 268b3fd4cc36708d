// Stands in for the native bridge to the game's Apple Watch extension: accepted, shown nowhere.
namespace WatchKit
{
	public static class WatchKitBridge
	{
		public static void Init()
		{
		}
	}
}
