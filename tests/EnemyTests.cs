/*
 * Checks enemy behaviour on small text maps: each test enters level 1 through the harness,
 * advances time with wait commands, then reads EnemyController and PlayerController fields and
 * tags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Harness
{
	/// <summary>
	/// First throws when no object has that name, and with duplicate names it takes the earliest in
	/// Engine.Objects.
	/// </summary>
	static EnemyController Enemy(string name) { return Engine.Objects.First(o => o.name == name).GetComponent<EnemyController>(); }

	/// <summary>
	/// Each pair puts one item in both the select count and the shop total before Play.
	/// </summary>
	static readonly (string, int)[] Cloak = { ("Num_AoChoang_Select", 1), ("Total_AoChoang_InShop", 1) };
	static readonly (string, int)[] Shield = { ("Num_Khien_Select", 1), ("Total_Khien_InShop", 1) };

	[Theory]
	[InlineData('e', "Enemy", true)]
	[InlineData('j', "Enemy3", true)]
	[InlineData('w', "Enemy4", true)]
	[InlineData('n', "Enemy_Nhim", true)]
	[InlineData('m', "Enemy_Run_MapBang", true)]
	[InlineData('s', "Enemy_NguoiTuyet", true)]
	[InlineData('u', "Enemy_Run_Samac", true)]
	[InlineData('g', "Enemy_Ghost_Ham", true)]
	[InlineData('r', "Enemy_Fire_Samac", false)]
	public void StompKillsEachKindButTheFireEnemy(char kind, string name, bool dies)
	{
		// The player starts in column 2, straight above the enemy kind placed in column 2 of row
		// four between two '=' cells, so it falls onto the enemy without any input.
		Start("..........", "..P.......", "..........", ".=" + kind + "=......", "==========");
		Play(1);
		Run("wait 1.2");
		// Only the 'r' row expects the enemy to live, and every row expects the player to survive
		// the contact.
		Assert.Equal(dies, Enemy(name).enemyDie);
		Assert.False(Player.GetComponent<PlayerController>().playerDie);
	}

	[Fact]
	public void ShellStopsThenIsKickedAndKillsOthers()
	{
		// The 't' enemy sits in column 2 under the player and the 'e' enemy in column 12, so
		// anything kicked from column 2 must cross the row to reach it.
		Start("..................", "...P..............", "..................", ".=t.........e.....", "==================");
		Play(1);
		Run("wait 1");
		// Enemy2's tag works as a state marker: "Enemy2Die" one second in, then back to "Enemy2"
		// three seconds later, by which time the far enemy must be dead.
		Assert.Equal("Enemy2Die", Enemy("Enemy2").tag);
		Run("wait 3");
		Assert.Equal("Enemy2", Enemy("Enemy2").tag);
		Assert.True(Enemy("Enemy").enemyDie);
	}

	[Fact]
	public void EnemiesActNearTheCameraAndTurnAtWallsAndLedges()
	{
		// The near enemy starts in column 6, right of a '=' cell in column 5 and above a floor
		// that stops after column 8; the far enemy is in column 28.
		Start("..............................", "..P..=e....................e..", "=========....=================");
		Play(1);
		Run("wait 1");
		Assert.True(Enemy("Enemy").normalizedHorizontalSpeed > 0);
		Run("wait 3");
		Assert.True(Enemy("Enemy").normalizedHorizontalSpeed < 0);
		// The near enemy must now be moving left and still lie between x 6.4 and 8.6, so it has
		// not left the span bounded by those two cells.
		Assert.InRange(Enemy("Enemy").transform.position.x, 6.4f, 8.6f);
		// Last picks the enemy spawned later in Engine.Objects order, which is expected to sit
		// exactly at x 27.5 after four seconds.
		Assert.Equal(27.5f, Engine.Objects.Last(o => o.name == "Enemy").transform.position.x);
	}

	[Theory]
	[InlineData("small")]
	[InlineData("big")]
	[InlineData("shield")]
	public void SideContactHurtsByForm(string form)
	{
		Start("....................", "..P..e..............", "====================");
		// The chained ternary stocks one cloak for "big", one shield for "shield", and no prefs
		// for "small".
		Play(1, form == "big" ? Cloak : form == "shield" ? Shield : new (string, int)[0]);
		Run(form == "big" ? "click UseAoChoang" : form == "shield" ? "click UseKhien" : "wait 0.1", "wait 0.2");
		// Steps single frames while GameContex.isSupperMario is set, capped at 300 frames so a
		// stuck flag cannot hang the test; the loop exits at once when the flag is already false.
		for (int i = 0; i < 300 && GameContex.isSupperMario; i++) Engine.Frame();
		Assert.Equal(form == "big", Player.GetComponent<PlayerController>().baovePlayer);
		Run("wait 4.5");
		// The three rows split as follows: small dies and gets PopupLose, big also dies once its
		// protection has run out, and shield survives while the enemy dies instead.
		Assert.Equal(form != "shield", Player.GetComponent<PlayerController>().playerDie);
		Assert.Equal(form != "shield", Find("PopupLose") != null);
		Assert.Equal(form == "shield", Enemy("Enemy").enemyDie);
	}

	[Theory]
	[InlineData("..P...w.............")]
	[InlineData(".....P.s............")]
	public void ShootersBulletsHurt(string row)
	{
		// Each row puts the player left of a shooter on the third row: column 2 against 'w' in
		// column 6, and column 5 against 's' in column 7.
		Start("....................", "....................", row, "====================");
		Play(1);
		// Eight seconds gives the shooter time for its shots to reach the player.
		Run("wait 8");
		Assert.True(Player.GetComponent<PlayerController>().playerDie);
	}
}
