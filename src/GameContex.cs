/*
 * Static fields hold game state shared by every scene; curLevel is 1-based, and other classes
 * index per-level lists with curLevel - 1.
 */
using UnityEngine;

public class GameContex {

	#region Progress level

	// progess level current game
	public static int curLevel = 1;

	public static int nextLevel = 2;
	
	#endregion
	public static int numCoin = 0;
	public static int numBullet;

	public static bool isSupperMario = false;
	public static bool isShield = false;
	public static bool isClickBtnFromMain = false;

	public static bool admobShowReadyScene = true;
	public static bool requestVideoAds;

}
