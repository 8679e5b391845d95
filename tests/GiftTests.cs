/*
 * Checks the gift bar shown on the lose screen and the TV gift box: each test sets bar prefs,
 * loses by running into a floor gap or walks under the box, then reads labels, dot sprites, saved
 * prefs and printed lines. Both the bar length and the gift reward are read after clicks, so each
 * click order here matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GiftTests : Harness
{
	/// <summary>
	/// The floor has a gap in columns 6 to 9, right of the player in column 2.
	/// </summary>
	static readonly string[] Pit = { "....................", "..P.................", "======....==========" };

	void LoseAt(params (string, int)[] prefs)
	{
		Start(Pit);
		Play(1, prefs);
		// Seven seconds of running right is enough to fall into the gap and reach the lose screen
		// with the gift bar.
		Run("press Right", "wait 7");
	}

	[Fact]
	public void FullBarGivesAGiftAndGrows()
	{
		// 95 plus the 10 added by a loss is 105, which is clamped to the full 100.
		LoseAt(("TotalLength_Run_BonusGift", 95));
		Assert.Equal("100/100", LabelText("GiftBarLength"));
		Assert.Equal("dot_3_show", SpriteName("Dot10"));
		Assert.NotNull(Find("GiftFullBarShow"));
		Run("click GiftFullBar", "click GetGift");
		// Taking the gift empties the bar and doubles its size: one dot grows from 10 to 20 and
		// the full bar from 100 to 200.
		Assert.Equal(new[] { 0, 20, 200 }, new[] { Pref("TotalLength_Run_BonusGift"), Pref("Length_OneDot_BonusGift"), Pref("Length_GetGift") });
		// The gift is either 3 bullets or 50 coins, and the amount label shows whichever count is
		// non-zero.
		Assert.True(Pref("Total_Dan_InShop") == 3 || Pref("Total_Coin_InGame") == 50);
		Assert.Equal("+" + (Pref("Total_Dan_InShop") + Pref("Total_Coin_InGame")), Find("GiftAmount").GetComponent<tk2dTextMesh>().text);
		Run("wait 2.5");
		Assert.Null(Find("PanelGetGift"));
		Assert.Equal("0/200", LabelText("GiftBarLength"));
		// Once the gift has been taken, the emptied bar refuses another tap.
		Assert.Contains("GiftFullBar cannot be tapped now: refused", Run("click GiftFullBar"));
	}

	[Theory]
	[InlineData(30, 10, 4, "40/100")]
	[InlineData(200, 20, 10, "200/200")]
	[InlineData(480, 50, 9, "490/500")]
	public void BarShowsOneDotALengthAndClampsWhenFull(int before, int oneDot, int dots, string label)
	{
		LoseAt(("TotalLength_Run_BonusGift", before), ("Length_OneDot_BonusGift", oneDot), ("Length_GetGift", oneDot * 10));
		Assert.Equal(label, LabelText("GiftBarLength"));
		Assert.Equal(dots, Enumerable.Range(1, 10).Count(i => SpriteName("Dot" + i).EndsWith("_show")));
		Assert.Equal(System.Math.Min(before + 10, oneDot * 10), Pref("TotalLength_Run_BonusGift"));
	}

	[Theory]
	[InlineData(40, 50)]
	[InlineData(50, 50)]
	public void BarGrowsUpTo500(int oneDot, int after)
	{
		LoseAt(("TotalLength_Run_BonusGift", oneDot * 10), ("Length_OneDot_BonusGift", oneDot), ("Length_GetGift", oneDot * 10));
		Run("click GiftFullBar", "click GetGift");
		Assert.Equal((after, after * 10), (Pref("Length_OneDot_BonusGift"), Pref("Length_GetGift")));
	}

	[Fact]
	public void GiftBoxVideoShowsBricksThatGiveAGift()
	{
		// The 'G' cell sits right next to the player on the row above the floor, so a jump reaches
		// the bricks shown after the video.
		Start("....................", "....................", "....................", "...PG...............", "====================");
		Play(1);
		Assert.Contains("video watched to its end", Run("click TV"));
		Assert.Equal("tivi_hide", Find("TV").GetComponent<tk2dSpriteAnimator>().clipName);
		Run("wait 0.1");
		Assert.NotNull(Find("GiftBricks"));
		Gift_Manager gift = Find("GiftBox").GetComponent<Gift_Manager>();
		// The chosen gift is read before the bricks are hit, so the last assert can check the
		// matching effect.
		string giftShow = gift.giftShow;
		string printed = Run("press Jump", "release Jump", "wait 0.8");
		Assert.Contains("Sounds/item_show", printed);
		Assert.Null(Find("GiftBrick1"));
		// Exactly two of the four possible gift objects are shown.
		Assert.Equal(2, new[] { "Giap", "Khien", "Dan", "Coin" }.Count(n => Find("GiftShow" + n) != null));
		Run("wait 2", "press Jump", "release Jump", "wait 2");
		Assert.True(giftShow == "giap" ? GameContex.isSupperMario : giftShow == "khien" ? GameContex.isShield
			: giftShow == "dan" ? GameContex.numBullet == 3 : Pref("Total_Coin_InGame") == 60);
	}

	[Fact]
	public void OfflineHidesTheTV()
	{
		Start("....................", "..PG................", "====================");
		// Going offline before Play hides the TV as the level loads, and a tap on it is refused.
		Run("offline");
		Play(1);
		Assert.Equal("tivi_hide", Find("TV").GetComponent<tk2dSpriteAnimator>().clipName);
		Assert.Contains("TV cannot be tapped now: refused", Run("click TV"));
	}
}
