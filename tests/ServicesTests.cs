/*
 * Tests the booster screen reached through GameTest.Boosters: a coin pack adds 5000 coins only
 * once a payment is queued and the amount survives a reboot, and tapping Video twice opens a video
 * unavailable dialog.
 */
using Xunit;

public class ServicesTests : GameTest
{
	[Fact]
	public void CoinPack_AddsCoinsAndSaves_OnlyWhenPaid()
	{
		GameHost host = Boosters(() => GlobalReference.data.player.coins = 0);
		host.Tap("Zone");
		GlobalReference._internetAvailable = true;
		host.Tap("Zone");
		GlobalReference._internetAvailable = false;
		host.Wait(1);
		float coins = GlobalReference.data.player.coins;
		host.Tap("COINS_01");
		Assert.Equal(coins, GlobalReference.data.player.coins);
		Prime31.GoogleIAB.PayNext();
		host.Tap("COINS_01");
		Assert.Equal(coins + 5000, GlobalReference.data.player.coins);
		// Rebooting on the same folder reloads saved data, so this checks the purchase was saved.
		Boot();
		Assert.Equal(coins + 5000, GlobalReference.data.player.coins);
	}

	[Fact]
	public void BoosterVideo_Unavailable_OpensVideoUnavailable()
	{
		GameHost host = Boosters();
		host.Tap("Video");
		host.Tap("Video");
		Assert.Contains("VIDEO UNAVAILABLE", GameHost.OpenDialogs());
	}
}
