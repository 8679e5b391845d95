/*
 * Gameplay tests that build small text maps, start level 1 with chosen PlayerPrefs, drive input
 * through Run steps such as "press", "release" and "wait", and then check active objects, labels,
 * prefs and GameContex flags. Alive and Active read the engine's object list, so each assertion
 * sees the scene as the last Run left it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Harness
{
	/// <summary>
	/// Returns a five-row level: the two given rows sit second and fourth, between empty rows,
	/// above a row of '=' tiles.
	/// </summary>
	static string[] Map(string row3, string row1)
	{
		return new[] { "....................", row3, "....................", row1, "====================" };
	}

	/// <summary>
	/// An enemy counts as alive only while an object of that name is active and its EnemyController
	/// has not set enemyDie.
	/// </summary>
	static bool Alive(string name) { return Engine.Objects.Any(o => o.name == name && o.activeInHierarchy && !o.GetComponent<EnemyController>().enemyDie); }
	static int Active(string name) { return Engine.Objects.Count(o => o.name == name && o.activeInHierarchy); }

	/// <summary>
	/// Pref pairs with one AoChoang in stock and one selected, for the tests that click UseAoChoang
	/// to turn big.
	/// </summary>
	static readonly (string, int)[] Cloak = { ("Num_AoChoang_Select", 1), ("Total_AoChoang_InShop", 1) };

	[Fact]
	public void ShootingFiresAheadKillsAndDropsTheCountOnRelease()
	{
		Start(Map("....................", "..P......e.........."));
		Play(1, ("Num_Dan_Select", 2), ("Total_Dan_InShop", 2));
		Run("press Shoot");
		// The label still reads 2 while the button is held; the count only falls on release.
		Assert.Equal(1, Active("Bullet_Player"));
		Assert.Equal("2", LabelText("BulletLabel"));
		Run("release Shoot", "press Shoot", "release Shoot");
		// The shot fired while the first is still flying adds no bullet and uses none, so after
		// two releases the count is 1, not 0.
		Assert.Equal(1, Active("Bullet_Player"));
		Assert.Equal(1, GameContex.numBullet);
		Run("wait 1.5");
		Assert.False(Alive("Enemy"));
		Assert.Equal(0, Active("Bullet_Player"));
		Run("press Shoot", "release Shoot");
		Assert.Equal(0, GameContex.numBullet);
		Assert.Null(Find("Shoot"));
	}

	[Fact]
	public void ShotStopsAtABrickOrVanishesAfterItsTime()
	{
		Start(Map("....................", "..P...B............."));
		Play(1, ("Num_Dan_Select", 2), ("Total_Dan_InShop", 2));
		Run("press Shoot", "release Shoot", "wait 1.2");
		Assert.Equal(0, Active("Bullet_Player"));
		Run("press Left", "wait 0.1", "release Left", "press Shoot", "release Shoot", "wait 1.5");
		// After the short walk left, the next shot meets no brick and is still flying at 1.5 s but
		// gone by 1.7 s, which brackets its lifetime.
		Assert.Equal(1, Active("Bullet_Player"));
		Run("wait 0.2");
		Assert.Equal(0, Active("Bullet_Player"));
	}

	[Fact]
	public void PickupsGiveTheirRewards()
	{
		Start(Map("....................", "..P.o.*.f.a.k......."));
		Play(1);
		Run("press Right", "wait 3.5", "release Right");
		Assert.Equal("1", LabelText("CoinLabel"));
		Assert.Equal(1, MainScene.Instance.numStarInMain);
		Assert.Equal(1, GameContex.numBullet);
		Assert.True(GameContex.isSupperMario);
		Assert.True(GameContex.isShield);
		// The shield still holds 11 s after the walk ends and is gone 1.5 s later.
		Run("wait 11");
		Assert.True(GameContex.isShield);
		Run("wait 1.5");
		Assert.False(GameContex.isShield);
	}

	[Fact]
	public void BigPlayerEmptiesACoinBrickThenItLocks()
	{
		Start(Map("..b.................", "..P................."));
		Play(1, Cloak);
		Run("click UseAoChoang", "wait 0.2");
		Assert.True(GameContex.isSupperMario);
		for (int i = 0; i < 3; i++) Run("press Jump", "release Jump", "wait 2.5");
		// Three bumps pay only 2 coins, so the brick is used up before the last jump and shows
		// brick_spent.
		Assert.Equal(2, Pref("Total_Coin_InGame"));
		Assert.Equal("brick_spent", Find("Brick").GetComponent<tk2dSprite>().spriteName);
	}

	[Theory]
	[InlineData('B', false, "not_trigger_brick", 1)]
	[InlineData('B', true, "brick_break", 0)]
	[InlineData('Q', false, "not_trigger_brick", 1)]
	public void StruckBrickBumpsOrBreaksByForm(char brick, bool big, string sound, int bricksLeft)
	{
		Start(Map(".." + brick + ".................", "..P................."));
		Play(1, Cloak);
		string printed = Run(big ? "click UseAoChoang" : "wait 0.1", "wait 0.2", "press Jump", "release Jump", "wait 1");
		Assert.Contains("Sounds/" + sound, printed);
		// Counts active bricks still under Map1, so a broken 'B' takes the count from 1 to 0.
		Assert.Equal(bricksLeft, Engine.Objects.Count(o => o.CompareTag("Brick") && o.activeInHierarchy && o.transform.parent.name == "Map1"));
	}

	[Theory]
	[InlineData('C', false, 3, "")]
	[InlineData('M', false, 0, "AoChoang")]
	[InlineData('M', true, 0, "item_Dan_Up")]
	[InlineData('H', false, 0, "item_Dan_Up")]
	[InlineData('Q', true, 0, "item_Dan_Up")]
	[InlineData('S', false, 0, "Khien")]
	public void ItemAndCoinBricksPayThenLock(char brick, bool big, int coins, string item)
	{
		Start(Map(".." + brick + ".................", "..P................."));
		Play(1, Cloak);
		Run(big ? "click UseAoChoang" : "wait 0.1", "wait 0.2");
		// Four bumps are more than any brick here pays: 'C' yields 3 coins and the item bricks
		// leave one item.
		for (int i = 0; i < 4; i++) Run("press Jump", "release Jump", "wait 2.5");
		Assert.Equal(coins, Pref("Total_Coin_InGame"));
		Assert.Equal("brick_spent", Engine.Objects.First(o => o.CompareTag("Brick") && o.transform.parent.name == "Map1").GetComponent<tk2dSprite>().spriteName);
		// Spawned items are counted only outside Map1; an empty item name skips this check for the
		// coin brick.
		if (item != "") Assert.Equal(1, Engine.Objects.Count(o => o.name == item && o.activeInHierarchy && o.transform.parent.name != "Map1"));
	}

	[Fact]
	public void EnemyOnAStruckBrickDies()
	{
		Start(new[] { "....................", "..e.................", "..B.................", "....................", "..P.................", "====================" });
		Play(1);
		Run("wait 0.5", "press Jump", "release Jump", "wait 0.5");
		Assert.False(Alive("Enemy"));
	}
}
