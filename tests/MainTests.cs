/*
 * Exercises the level's HUD, pause menu, item buttons, player movement and camera on a flat floor.
 * Each test enters level 1 through the harness and compares positions or labels before and after
 * simulated time.
 */
using UnityEngine;
using Xunit;

public class MainTests : Harness
{
	/// <summary>
	/// The player stands in column 2 on row 3, directly above a full floor row.
	/// </summary>
	static readonly string[] Flat =
	{
		"....................",
		"....................",
		"....................",
		"..P.................",
		"====================",
	};

	[Fact]
	public void HudShowsCountsAndPauseFreezes()
	{
		Start(Flat);
		Play(1, ("Total_Coin_InGame", 12), ("Num_Dan_Select", 2), ("Total_Dan_InShop", 2), ("Num_AoChoang_Select", 1), ("Num_Khien_Select", 3));
		// The HUD shows the saved coin and bullet counts and the selected cloak and shield counts,
		// not the shop totals.
		Assert.Equal(new[] { "12", "2", "1", "3" }, new[] { LabelText("CoinLabel"), LabelText("BulletLabel"), LabelText("AoChoangLabel"), LabelText("KhienLabel") });
		Run("press Right", "click Pause");
		float x = Player.position.x;
		Run("wait 1");
		// While paused, the x position must not change at all, even though Right is still held.
		Assert.Equal(x, Player.position.x);
		Assert.NotNull(Find("PopupPause"));
		Run("click PauseResume", "wait 0.5");
		Assert.True(Player.position.x > x);
		// Reset reloads the Main scene, which prints its scene line.
		Assert.Contains("[scene] Main", Run("click Reset"));
		Run("click Pause", "click PauseRestart", "wait 0.1");
		Assert.Equal("SelectLevel", Engine.LoadedScene);
		Assert.Equal("Level 1", LabelText("SelectLevelLabel"));
		Run("click SelectPlay", "wait 0.1", "click Pause", "click PauseHome", "wait 0.1");
		Assert.Equal("SelectLevel", Engine.LoadedScene);
		Assert.Null(Find("PopupSelect"));
	}

	[Fact]
	public void UsingCloakAndShieldTakesOneAndDropsItAtThePlayer()
	{
		Start(Flat);
		Play(1, ("Num_AoChoang_Select", 1), ("Total_AoChoang_InShop", 2), ("Num_Khien_Select", 1), ("Total_Khien_InShop", 1));
		Run("click UseAoChoang", "wait 0.2");
		// Using the cloak takes one from both counts: select 1 to 0 and shop 2 to 1.
		Assert.Equal((0, 1), (Pref("Num_AoChoang_Select"), Pref("Total_AoChoang_InShop")));
		Assert.Equal("0", LabelText("AoChoangLabel"));
		Assert.True(GameContex.isSupperMario);
		Run("click UseAoChoang", "click UseKhien", "wait 0.2");
		// A second cloak click with nothing selected takes nothing, so the shop total stays 1.
		Assert.Equal(1, Pref("Total_AoChoang_InShop"));
		Assert.Equal((0, 0), (Pref("Num_Khien_Select"), Pref("Total_Khien_InShop")));
		Assert.True(GameContex.isShield);
		Run("click Reset", "wait 0.1");
		Assert.False(GameContex.isShield || GameContex.isSupperMario);
	}

	[Fact]
	public void PlayerMovesJumpsAndStopsAtTheLeftEdge()
	{
		Start(Flat);
		Play(1);
		Run("keydown RightArrow", "wait 1", "keyup RightArrow");
		// Holding the arrow key for one second carries the player past x 4, facing right.
		Assert.True(Player.position.x > 4);
		Assert.True(Player.localScale.x > 0);
		Run("press Left", "wait 3", "release Left");
		Assert.True(Player.localScale.x < 0);
		// Three seconds of Left stops the player at x 0.198, compared to three decimal places.
		Assert.Equal(0.198f, Player.position.x, 3);
		float ground = Player.position.y;
		Run("press Jump", "release Jump");
		float top = Top(2.5f);
		// A single tap jump peaks between 1.5 and 1.8 above the ground.
		Assert.InRange(top - ground, 1.5f, 1.8f);
		// A second tap 0.15 seconds into the first jump must add at least 0.1 to the peak, and so
		// must holding Jump for half a second.
		Run("press Jump", "release Jump", "wait 0.15", "press Jump", "release Jump");
		Assert.True(Top(2.5f) - ground > top - ground + 0.1f);
		Run("press Jump", "wait 0.5", "release Jump");
		Assert.True(Top(2.5f) - ground > top - ground + 0.1f);
	}

	[Fact]
	public void HoldButtonHiddenWhileHeldLetsGo()
	{
		Start(Flat);
		Play(1);
		Run("press Right", "wait 0.3");
		float x = Player.position.x;
		Run("wait 0.3");
		Assert.True(Player.position.x > x);
		// After pause and resume the Right hold is let go, so the player stays still for the next
		// second.
		Run("click Pause", "click PauseResume", "wait 0.1");
		x = Player.position.x;
		Run("wait 1");
		Assert.Equal(x, Player.position.x);
	}

	/// <summary>
	/// Steps seconds times 60 frames, 150 for 2.5 seconds, and returns the highest player y seen,
	/// starting from the current y.
	/// </summary>
	float Top(float seconds)
	{
		float top = Player.position.y;
		for (int i = 0; i < seconds * 60; i++)
		{
			Engine.Frame();
			if (Player.position.y > top) top = Player.position.y;
		}
		return top;
	}

	[Fact]
	public void CameraFollowsThePlayer()
	{
		Start(Flat);
		Play(1);
		Run("press Right", "wait 3");
		// The camera's x must equal the player's x exactly after three seconds of running.
		Assert.Equal(Player.position.x, MainScene.Instance.cameraObj.position.x);
	}
}
