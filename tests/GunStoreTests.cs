/*
 * Tests of the gun store scene: each seeds coins in Score and owned flags in PlayerPrefs, loads
 * scene 2, taps buttons as commands and checks texts, gauge fills, highlight colours, panels,
 * stored values and the scene that follows. The base constructor clears PlayerPrefs, so unset keys
 * read 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GunStoreTests : GameTest
{
	[Fact]
	public void StoreShowsTheCoinsAndMarksOwnedItems()
	{
		// The values are set before Load, so the store reads them in the Start of the first frame.
		PlayerPrefs.SetInt("Score", 1234);
		PlayerPrefs.SetInt("Sniper", 1);
		Load(2);
		Assert.Equal("$1234", Text("txtScore"));
		Assert.Equal("OWNED", Host.Obj("BuySniper").GetComponentInChildren<Text>().text);
		Assert.False(Host.Obj("BuySniper").GetComponent<Button>().interactable);
		Assert.True(Host.Obj("BuyAK47").GetComponent<Button>().interactable);
	}

	[Theory]
	[InlineData("AK47Selected", "AK47", 0.5f, 0.75f, 0.75f, 0.7f, 0.33f)]
	[InlineData("SHOTGUNSelected", "SHOTGUN", 0.4f, 0.6f, 0.35f, 0.4f, 0.17f)]
	[InlineData("SNIPERSelected", "SNIPER", 1f, 1f, 0.01f, 1f, 0.95f)]
	public void PreviewFillsTheGaugesAndHighlightsTheWeapon(string tap, string weapon, float accuracy, float damage, float rate, float range, float zoom)
	{
		// Tapping SNIPER first makes the AK47 and shotgun cases check that the earlier highlight
		// returns to white.
		Load(2, "SNIPERSelected", tap);
		string[] gauges = { "Accuracy", "Damege", "FireRate", "FireRange", "ZoomRange" };
		Assert.Equal(new[] { accuracy, damage, rate, range, zoom }, gauges.Select(g => Host.Obj(g).GetComponent<Image>().fillAmount));
		// Color32 compares through its conversion to Color, each channel divided by 255.
		foreach (string w in new[] { "AK47", "SHOTGUN", "SNIPER" })
			Assert.Equal(w == weapon ? new Color32(188, 120, 0, 255) : Color.white, Host.Obj(w).GetComponent<Image>().color);
	}

	[Theory]
	[InlineData("buyAK47", "AK47", 1500)]
	[InlineData("buyShotGun", "Shotgun", 2000)]
	[InlineData("buySniper", "Sniper", 2500)]
	[InlineData("buyBullets", "Ammo", 1000)]
	[InlineData("buyArmour", "Armour", 1000)]
	[InlineData("buyGrenade", "Grenade", 1000)]
	public void ExactlyThePriceBuysAndOneCoinLessWarns(string tap, string key, int price)
	{
		// One coin short shows the warning with the amount in red and buys nothing; bullets are
		// stored under Ammo.
		PlayerPrefs.SetInt("Score", price - 1);
		Load(2, tap);
		Assert.True(Active("WarningPanel"));
		Assert.Equal("YOU HAVE <color=red>$" + (price - 1) + "</color> COINS", Text("txtCurrentScore"));
		Assert.Equal(0, PlayerPrefs.GetInt(key));
		// The exact price, set while the scene runs, buys the item and leaves 0 coins.
		PlayerPrefs.SetInt("Score", price);
		Run("WarnCancel", tap);
		Assert.False(Active("WarningPanel"));
		Assert.True(Active("CongraPanel"));
		Assert.Equal(0, PlayerPrefs.GetInt("Score"));
		Assert.Equal(1, PlayerPrefs.GetInt(key));
		Run("CongDone");
		Assert.False(Active("CongraPanel"));
		// The second purchase closes through CongraPanelDone, so both close buttons are checked.
		PlayerPrefs.SetInt("Score", price);
		Run(tap, "CongraPanelDone");
		Assert.False(Active("CongraPanel"));
	}

	[Fact]
	public void BuyMoreClosesTheWarningAndOffersTheCoinVideo()
	{
		PlayerPrefs.SetInt("Score", 100);
		Load(2, "buyAK47");
		Assert.True(Active("WarningPanel"));
		Run("ads unity finished", "BuyMore");
		Assert.False(Active("WarningPanel"));
		Assert.Equal(600, PlayerPrefs.GetInt("Score"));
	}

	/// <summary>
	/// A finished Unity video or a Heyzap video adds 500 coins; a skipped one opens its panel, a
	/// failed one opens none and logs an error, and with neither ready NoADAvailble opens.
	/// </summary>
	[Theory]
	[InlineData("unity finished", "AdCongr", "CongrDone", 500)]
	[InlineData("unity skipped", "SkippedADPanel", "SkippedAD", 0)]
	[InlineData("unity failed", null, null, 0)]
	[InlineData("heyzap", "AdCongr", "CongrDone", 500)]
	[InlineData("none", "NoADAvailble", "NoADOK", 0)]
	public void CoinVideoFollowsTheAdOutcome(string ads, string panel, string close, int coins)
	{
		PlayerPrefs.SetInt("Score", 100);
		PlayAd(2, "Get1000Coins", ads, panel, close);
		Assert.Equal(100 + coins, PlayerPrefs.GetInt("Score"));
	}

	[Fact]
	public void BackProceedNextAndMoreGamesLeaveTheStore()
	{
		Load(2, "MoreGames", "Back");
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio", Output);
		Assert.Contains("ADManager.BackPress()", Output);
		Assert.Equal(1, Scene);
		Load(2, "ProceedNext");
		Assert.Equal(3, Scene);
	}
}
