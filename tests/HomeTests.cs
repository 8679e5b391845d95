/*
 * Drives the Home scene: music at start, the Play and Rate buttons, the exit popup with its
 * promoted game, and the settings toggles, checking prints, prefs and sprite names.
 */
using UnityEngine;
using Xunit;

public class HomeTests : Harness
{
	[Fact]
	public void HomeOpensWithMusicAndSetsMaxLevel()
	{
		Start();
		Assert.Contains("play Sounds/home_bg (loop)", Printed);
		Assert.Equal(1, Pref("MaxLevelGame"));
	}

	[Fact]
	public void HomeOpensSilentWhenMusicIsOff()
	{
		// A MusicValue of 1 means music off and 2 means on, as SettingsToggleAndSave shows.
		PlayerPrefs.SetInt("MusicValue", 1);
		Start();
		Assert.DoesNotContain("play Sounds/home_bg", Printed);
	}

	[Fact]
	public void PlayGoesToLevelSelect()
	{
		Start();
		Run("click Play");
		Assert.Equal("SelectLevel", Engine.LoadedScene);
	}

	[Fact]
	public void RateOpensStorePage()
	{
		Start();
		Assert.Contains("[open url] market://details?id=com.example.platformer", Run("click Rate"));
	}

	[Fact]
	public void ExitPopupShowsPromotedGameAndQuits()
	{
		Start();
		Run("click Quit");
		// Only the first 15 of the title's 16 characters are compared.
		Assert.Equal("Jungle Adventur", LabelTextOf("GameTitle").Substring(0, 15));
		Assert.Equal(16, LabelTextOf("GameTitle").Length);
		Assert.NotNull(Find("GameIcon").GetComponent<UnityEngine.UI.Image>().sprite);
		Assert.Contains("[open url] market://details?id=com.example.junglerun", Run("click PromotedGame"));
		// After half a second, Escape closes the exit popup; a second Escape opens it again, now
		// with a different promoted game.
		Run("wait 0.5", "keydown Escape", "keyup Escape");
		Assert.Null(Find("PopupExit"));
		Run("wait 0.5", "keydown Escape", "keyup Escape");
		Assert.NotNull(Find("PopupExit"));
		Assert.Equal("Puzzle Blocks", LabelTextOf("GameTitle"));
		Run("click ExitYes");
		Assert.True(Engine.QuitRequested);
	}

	static string LabelTextOf(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

	[Fact]
	public void SettingsToggleAndSave()
	{
		Start();
		Run("click Setting", "wait 0.1");
		Assert.Equal("bt-sound-on", SpriteName("SoundSprite"));
		string printed = Run("click Music");
		Assert.Equal(1, Pref("MusicValue"));
		Assert.Equal("bt-music-off", SpriteName("MusicSprite"));
		Assert.Contains("stop Sounds/home_bg", printed);
		Assert.Contains("play Sounds/home_bg", Run("click Music"));
		Assert.Equal(2, Pref("MusicValue"));
		Run("click Sound");
		Assert.Equal(1, Pref("SoundValue"));
		Assert.Equal("bt-sound-off", SpriteName("SoundSprite"));
		// Sound was just turned off, so the back click must print no click sound.
		Assert.DoesNotContain("Sounds/click_button", Run("click SettingBack"));
		Assert.Null(Find("PopupSetting"));
	}
}
