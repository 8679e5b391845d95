/*
 * Tests for the level-select screen, its select, get-stars and shop popups, and the scene changes
 * out of it. Each test seeds PlayerPrefs through Open, clicks named buttons with Run, and checks
 * sprites, labels, prefs and which popups exist, carrying state from one click to the next.
 */
using UnityEngine;
using Xunit;

public class SelectLevelTests : Harness
{
	/// <summary>
	/// Waits one short step after Start and writes the prefs before clicking Play, so the level
	/// list is built from them.
	/// </summary>
	void Open(params (string key, int value)[] prefs)
	{
		Start();
		Run("wait 0.1");
		foreach (var pref in prefs) PlayerPrefs.SetInt(pref.key, pref.value);
		Run("click Play", "wait 0.1");
	}

	[Fact]
	public void LevelListShowsStarsAndLocksLaterLevels()
	{
		Open(("MaxLevelGame", 3), ("NumStarInLevel2", 2));
		Assert.Equal("icon_star1", SpriteName("Level2Star2"));
		Assert.Equal("icon_star0", SpriteName("Level2Star3"));
		// Level 4 is past MaxLevelGame 3, so it shows the btn_level1 sprite, has no number and
		// refuses taps.
		Assert.Equal("btn_level1", SpriteName("Level4Button"));
		Assert.Null(Find("Level4Number"));
		Assert.NotNull(Find("Level3Number"));
		Assert.Contains("Level4 cannot be tapped now: refused", Run("click Level4"));
		Assert.Null(Find("PopupSelect"));
	}

	[Theory]
	[InlineData(15, false)]
	[InlineData(16, true)]
	public void LockedLevel17IsTappableOnlyAtMaxLevel16(int maxLevel, bool tappable)
	{
		Open(("MaxLevelGame", maxLevel));
		Run("click Level17");
		// At MaxLevelGame 16 tapping level 17 opens the get-stars popup instead of the select
		// popup; at 15 it opens neither.
		Assert.Equal(tappable, Find("PopupGetStars") != null);
		Assert.Null(Find("PopupSelect"));
	}

	[Fact]
	public void TapOpensSelectPopupAndExitClearsStars()
	{
		Open(("MaxLevelGame", 16), ("NumStarInLevel5", 3));
		Run("click Level5");
		Assert.Equal("Level 5", LabelText("SelectLevelLabel"));
		Assert.NotNull(Find("SelectStar3"));
		Run("click SelectExit");
		Assert.Null(Find("PopupSelect"));
		Run("click Level2");
		// Level 2 has no stars saved, so none of level 5's three stars may stay lit.
		Assert.Null(Find("SelectStar1"));
		Run("click SelectExit", "click Level17", "click GetStarsClose");
		Assert.Null(Find("PopupGetStars"));
	}

	[Fact]
	public void LeavingTheShopLightsNoStaleStars()
	{
		Open(("MaxLevelGame", 3), ("NumStarInLevel1", 2));
		Run("click Level1", "click SelectExit", "click Shop", "click ShopExit", "click Level2");
		Assert.Equal("Level 2", LabelText("SelectLevelLabel"));
		Assert.Null(Find("SelectStar1"));
	}

	[Fact]
	public void PowerUpsRiseToStockAndCap()
	{
		Open(("Total_AoChoang_InShop", 2), ("Total_Dan_InShop", 5));
		Run("click Level1", "wait 0.1");
		Assert.Equal("0/3", LabelText("SelectAoChoangLabel"));
		Run("click SelectAoChoang", "click SelectAoChoang");
		// Each click moves one AoChoang from the stock of 2 into the selection; the 3 after the
		// slash is the cap.
		Assert.Equal("2/3", LabelText("SelectAoChoangLabel"));
		Run("click SelectAoChoang");
		// With the stock used up, the next click opens the shop rather than selecting more.
		Assert.Equal(2, Pref("Num_AoChoang_Select"));
		Assert.NotNull(Find("PopupShop"));
		Run("click ShopExit");
		for (int i = 0; i < 4; i++) Run("click SelectDan");
		// Dan stock is 5, so four clicks stop at the cap of 3 without opening the shop.
		Assert.Equal(3, Pref("Num_Dan_Select"));
		Assert.Equal("3/3", LabelText("SelectDanLabel"));
		Assert.Null(Find("PopupShop"));
		Assert.Equal("+", LabelText("SelectKhienLabel"));
		Run("click SelectKhien");
		Assert.NotNull(Find("PopupShop"));
	}

	[Fact]
	public void ShopBuysWithCoinsAndUpdatesSelectPopup()
	{
		Open(("Total_Coin_InGame", 50));
		Run("click Level1", "wait 0.1", "click SelectAoChoang", "wait 0.1");
		Assert.Equal("30", LabelText("PriceAoChoang"));
		Run("click BuyAoChoang");
		// 50 − 30 leaves 20 coins, and one AoChoang goes into stock.
		Assert.Equal(20, Pref("Total_Coin_InGame"));
		Assert.Equal(1, Pref("Total_AoChoang_InShop"));
		Assert.Equal("20", LabelText("ShopCoins"));
		Run("click BuyKhien");
		Assert.Equal(20, Pref("Total_Coin_InGame"));
		Assert.Equal(0, Pref("Total_Khien_InShop"));
		Run("click ShopExit");
		// Buying fills the stock, not the selection, so the label still reads 0/3.
		Assert.Equal("0/3", LabelText("SelectAoChoangLabel"));
	}

	[Fact]
	public void VideoGivesCoinsOncePer2SecondsAndPacksStayUnpaid()
	{
		Open();
		Run("click Shop", "wait 0.1", "click WatchVideoAds", "wait 0.5");
		Assert.Equal(50, Pref("Total_Coin_InGame"));
		Run("click WatchVideoAds", "wait 0.5");
		// The watches come 0.5 s and 3 s after the first: the early repeat pays nothing, the later
		// one another 50.
		Assert.Equal(50, Pref("Total_Coin_InGame"));
		Run("wait 2", "click WatchVideoAds", "wait 0.5");
		Assert.Equal(100, Pref("Total_Coin_InGame"));
		Assert.Contains("inapp_2usd not paid", Run("click InApp_2USD"));
		Assert.Contains("inapp_5usd not paid", Run("click InApp_5USD"));
		Assert.Equal(100, Pref("Total_Coin_InGame"));
	}

	[Fact]
	public void PaidPackGivesItsCoins()
	{
		Open();
		Run("click Shop", "wait 0.1");
		// answerPaid makes the purchase come back as paid, so the pack grants its coins.
		DorleNoGame.Tools.UnityIAPManager.answerPaid = true;
		Run("click InApp_5USD");
		Assert.Equal(3000, Pref("Total_Coin_InGame"));
		Assert.Equal(1, Pref("SetBoolInApp"));
	}

	[Fact]
	public void OfflineGreysOutVideoAndPacks()
	{
		Open();
		// The "offline" step comes before the watch, so the video pays nothing even in the shop
		// that is already open.
		Run("click Shop", "wait 0.1", "offline", "click WatchVideoAds", "wait 0.5");
		Assert.Equal(0, Pref("Total_Coin_InGame"));
		Run("click ShopExit", "click Shop", "wait 0.1");
		// Reopening the shop while offline shows the video and packs in their hidden sprites and
		// refuses their taps.
		Assert.Equal("bg_item_shop_2_hide", SpriteName("VideoBg"));
		Assert.Equal("coin_shop_2_hide", SpriteName("Pack5CoinIcon"));
		Assert.Equal("0000", LabelText("Pack2Coins"));
		Assert.Contains("WatchVideoAds cannot be tapped now: refused", Run("click WatchVideoAds"));
		Assert.Contains("InApp_2USD cannot be tapped now: refused", Run("click InApp_2USD"));
		Assert.Equal(0, Pref("Total_Coin_InGame"));
	}

	[Fact]
	public void BackGoesHomeAndShopOpens()
	{
		Open();
		Run("click Shop");
		Assert.NotNull(Find("PopupShop"));
		Run("click Back");
		Assert.Equal("Home", Engine.LoadedScene);
	}

	[Fact]
	public void PlayGoesThroughReadyToTheLevel()
	{
		Open(("MaxLevelGame", 3));
		string printed = Run("click Level3", "click SelectPlay", "wait 0.1");
		// The printed output shows the Ready scene passed through on the way to Main.
		Assert.Contains("[scene] Ready", printed);
		Assert.Equal("Main", Engine.LoadedScene);
		Assert.Equal(3, GameContex.curLevel);
		Assert.True(Find("Map3").activeSelf);
	}
}
