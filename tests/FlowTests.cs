/*
 * Plays short levels and menu flows end to end through the harness: it builds a map, enters the
 * level with chosen PlayerPrefs, sends input and wait commands, then checks saved prefs, popups,
 * scene names and printed ad and scene lines. Several tests call Start twice or chain clicks
 * through the lose, win and select screens, so later steps rely on state left by earlier ones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests : Harness
{
	/// <summary>
	/// Read on each use, so it follows whatever player MainScene.Instance holds after a scene
	/// reload.
	/// </summary>
	static PlayerController Controller { get { return Player.GetComponent<PlayerController>(); } }
	static int Active(string name) { return Engine.Objects.Count(o => o.name == name && o.activeInHierarchy); }

	[Fact]
	public void FlowerEnemyBobsHurtsAndDiesToABullet()
	{
		// Replaces the harness seed 7 with 2 before the map loads, so the random draws in this
		// test are the same on every run.
		Random.InitState(2);
		Start("....................", "..P..h..............", "====================");
		Play(1, ("Num_Dan_Select", 1), ("Total_Dan_InShop", 1));
		Transform flower = Find("EnemyHoa").transform;
		Run("wait 1");
		Assert.True(flower.position.y > 1.6f);
		Run("wait 7");
		// After eight seconds in total the flower must be back at y 1.5, compared to one decimal
		// place, having been above 1.6 at one second.
		Assert.Equal(1.5f, flower.position.y, 1);
		Run("press Shoot", "release Shoot", "wait 1");
		Assert.Equal("hoa_die", Find("EnemyHoa").GetComponent<tk2dSpriteAnimator>().clipName);
		Run("wait 1.5");
		Assert.Null(Find("EnemyHoa"));
		Assert.False(Controller.playerDie);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FlowerEnemyHurtsOnContactUnlessShielded(bool shield)
	{
		Start("....................", "..P.h...............", "====================");
		// The shield is stocked in both rows; only the "click UseKhien" command decides whether it
		// is used.
		Play(1, ("Num_Khien_Select", 1), ("Total_Khien_InShop", 1));
		Run(shield ? "click UseKhien" : "wait 0.1", "press Right", "wait 2");
		Assert.Equal(!shield, Controller.playerDie);
		Assert.Equal(shield, Find("EnemyHoa") == null);
	}

	[Fact]
	public void TrapsHurtAndFallingOutKills()
	{
		// A '^' cell in column 0 lies two cells left of the player, so holding Left for a second
		// walks into it.
		Start("....................", "^.P.................", "====================");
		Play(1);
		Run("press Left", "wait 1");
		Assert.True(Controller.playerDie);
		// Start is called again inside the same test, so the Harness constructor does not run
		// again and PlayerPrefs and GameContex keep what the first round left; this map has a
		// floor gap in columns 5 to 7.
		Start("....................", "..P.................", "=====...============");
		Play(1);
		Run("press Right", "wait 6");
		Assert.True(Controller.playerDie);
		Assert.NotNull(Find("PopupLose"));
	}

	/// <summary>
	/// Course puts '^' in column 0, the player in column 2, '*' cells in columns 4 and 6 and 'F' in
	/// column 10, so Right and Left reach different ends.
	/// </summary>
	static readonly string[] Course = { "........................", "^.P.*.*...F.............", "========================" };

	[Fact]
	public void DyingShowsLoseThenRestartOrHome()
	{
		Start("........................", "..P.....................", "=====...================");
		Play(1, ("Num_Dan_Select", 3), ("Total_Dan_InShop", 5), ("Num_AoChoang_Select", 1), ("Total_AoChoang_InShop", 1));
		// The shot uses one bullet, then the cloak is put on before the player runs right into the
		// floor gap.
		Run("press Shoot", "release Shoot", "click UseAoChoang", "wait 0.2", "press Right");
		// Waits up to 600 frames for death, which the cloak must not prevent, since isSupperMario
		// is still set at that moment.
		for (int i = 0; i < 600 && !Controller.playerDie; i++) Engine.Frame();
		Assert.True(GameContex.isSupperMario);
		Run("wait 1.5");
		Assert.Null(Find("PopupLose"));
		Run("wait 0.2");
		// PopupLose appears between 1.5 and 1.7 seconds after death.
		Assert.NotNull(Find("PopupLose"));
		Assert.NotNull(Find("PopupGiftBar"));
		// The one bullet shot is taken from both counts: 3 and 5 become 2 and 4.
		Assert.Equal((2, 4), (Pref("Num_Dan_Select"), Pref("Total_Dan_InShop")));
		Assert.False(GameContex.isSupperMario);
		string printed = Run("click LoseRestart", "wait 0.1");
		Assert.Contains("[ad] interstitial", printed);
		// The interstitial ad line must be printed before the SelectLevel scene line.
		Assert.True(printed.IndexOf("[ad] interstitial") < printed.IndexOf("[scene] SelectLevel"));
		Assert.Equal("Level 1", LabelText("SelectLevelLabel"));
		Run("click SelectPlay", "wait 0.1", "press Right", "wait 6", "click LoseHome", "wait 0.1");
		Assert.Equal("SelectLevel", Engine.LoadedScene);
		Assert.Null(Find("PopupSelect"));
	}

	[Theory]
	[InlineData("press Right", "wait 6")]
	[InlineData("press Left", "wait 4")]
	[InlineData("click Pause", "click PauseHome")]
	public void UnusedBulletsAreTakenBackOnWinLoseAndPause(string first, string then)
	{
		Start(Course);
		Play(1, ("Num_Dan_Select", 3), ("Total_Dan_InShop", 5));
		// The three rows end the level three ways: Right reaches the flag and wins, Left hits '^'
		// and loses, and the pause menu goes home; each must leave 2 and 4 after one shot from 3
		// and 5.
		Run("press Shoot", "release Shoot", first, then);
		Assert.Equal((2, 4), (Pref("Num_Dan_Select"), Pref("Total_Dan_InShop")));
	}

	[Fact]
	public void FlagWinsUnlocksSavesStarsAndNextGoesOn()
	{
		Start(Course);
		Play(1);
		Run("press Right", "wait 2.5", "release Right");
		Assert.NotNull(Find("EffectWin"));
		// A win on level 1 raises MaxLevelGame to 2 and saves 2 stars, both for the level and in
		// the total, before PopupWin appears.
		Assert.Equal(2, Pref("MaxLevelGame"));
		Assert.Equal((2, 2), (Pref("NumStarInLevel1"), Pref("Total Star Level")));
		Assert.Null(Find("PopupWin"));
		float flag = Find("LaCoLevel1").transform.position.y;
		Run("wait 2");
		// Two seconds later the flag object has moved lower, and the win screen shows star 2 but
		// not star 3.
		Assert.True(Find("LaCoLevel1").transform.position.y < flag);
		Assert.NotNull(Find("WinStar2"));
		Assert.Null(Find("WinStar3"));
		Run("click WinNext", "wait 0.1");
		Assert.Equal("Level 2", LabelText("SelectLevelLabel"));
	}

	[Theory]
	[InlineData(16, 40, false, "WinGetStars", 16)]
	[InlineData(16, 46, true, null, 17)]
	[InlineData(17, 50, false, "WinMaster", 17)]
	[InlineData(3, 0, true, null, 16)]
	public void Level16GateAnd48StarUnlock(int level, int starsBefore, bool next, string hint, int maxAfter)
	{
		Start(Course);
		// MaxLevelGame is set to the level being played, except for level 3, which gets 16.
		Play(level, ("MaxLevelGame", level == 3 ? 16 : level), ("Total Star Level", starsBefore));
		Run("press Right", "wait 2.5", "release Right", "wait 2");
		Assert.Equal(next, Find("WinNext") != null);
		if (hint != null) Assert.NotNull(Find(hint));
		Assert.Equal(maxAfter, Pref("MaxLevelGame"));
	}

	[Theory]
	[InlineData(3, 5, 3, 5)]
	[InlineData(1, 5, 2, 6)]
	public void BestStarsAreKept(int saved, int total, int bestAfter, int totalAfter)
	{
		Start(Course);
		Play(1, ("NumStarInLevel1", saved), ("Total Star Level", total));
		Run("press Right", "wait 2.5");
		Assert.Equal((bestAfter, totalAfter), (Pref("NumStarInLevel1"), Pref("Total Star Level")));
	}
}
