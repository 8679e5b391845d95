/*
 * Keeps two audio sources on one object that is made on first use, music on the first and effects
 * on the second. Every public method reaches Init before touching a source, so any of them can be
 * the first call. Each effect method passes a fixed clip name to PlayEffect, which loads that clip
 * from Resources under Sounds/ on every call and plays it as a one-shot over whatever is already
 * sounding. The mute settings are read from PlayerPrefs on each call, so a changed setting counts
 * from the next call.
 */
using UnityEngine;

namespace TCore
{
	/// <summary>
	/// Plays the game's music and effects from one GameObject kept across scenes. PlayerPrefs
	/// "SoundValue" and "MusicValue" of 1 turn effects and music off, as PopupSetting saves them.
	/// </summary>
	public static class SoundManager
	{
		private static AudioSource musicSource;
		private static AudioSource effectSource;

		private static void Init()
		{
			// Both sources are made together, so testing one is enough. A destroyed Unity object
			// also compares equal to null, so the pair is rebuilt then.
			if(musicSource == null)
			{
				GameObject obj = new GameObject("SoundManager");
				Object.DontDestroyOnLoad(obj);
				musicSource = obj.AddComponent<AudioSource>();
				effectSource = obj.AddComponent<AudioSource>();
			}
		}

		private static void PlayEffect(string clipName)
		{
			Init();
			// A missing key reads as 0, so effects play until the setting stores exactly 1.
			if(PlayerPrefs.GetInt("SoundValue") != 1)
			{
				effectSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + clipName));
			}
		}

		public static void PlayHomeBG()
		{
			Init();
			if(PlayerPrefs.GetInt("MusicValue") == 1)
			{
				musicSource.Stop();
			}
			else
			{
				musicSource.clip = Resources.Load<AudioClip>("Sounds/home_bg");
				musicSource.loop = true;
				musicSource.Play();
			}
		}

		public static void Pause()
		{
			Init();
			musicSource.Pause();
		}

		public static void PlayClickButton() { PlayEffect("click_button"); }
		public static void GameOver() { PlayEffect("game_over"); }
		public static void GameWin() { PlayEffect("game_win"); }
		public static void KeoCo() { PlayEffect("keo_co"); }
		public static void Coin() { PlayEffect("coin"); }
		public static void Brick_Break() { PlayEffect("brick_break"); }
		public static void Not_Trigger_Brick() { PlayEffect("not_trigger_brick"); }
		public static void ItemShow() { PlayEffect("item_show"); }
		public static void EnemyFly_Die() { PlayEffect("enemy_fly_die"); }
		public static void Bullet_Trigger_Brick() { PlayEffect("bullet_trigger_brick"); }
		public static void ToSupper() { PlayEffect("to_supper"); }
		public static void Sound_An_Bullet() { PlayEffect("an_bullet"); }
		public static void Trigger_Item() { PlayEffect("trigger_item"); }
		public static void ToSmall() { PlayEffect("to_small"); }
		public static void PlayerDie() { PlayEffect("player_die"); }
		public static void BigJump() { PlayEffect("big_jump"); }
		public static void Jump() { PlayEffect("jump"); }
		public static void PlayerShoot() { PlayEffect("player_shoot"); }
		public static void EnemyDie() { PlayEffect("enemy_die"); }
		public static void EnemyShoot() { PlayEffect("enemy_shoot"); }
	}
}
