/*
 * Static getters and setters that keep game progress, shop counts and flags as integers in
 * PlayerPrefs, one key per value.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but is used only through static members, so no instance is needed.
/// </summary>
public class CacheGame : MonoBehaviour {

	public static void SetMaxLevel(int maxLevel){
		// PlayerPrefs holds the values and Unity writes them to disk on application quit or on
		// PlayerPrefs.Save.
		PlayerPrefs.SetInt ("MaxLevelGame", maxLevel); 
	}

	public static int GetMaxLevel(){
		// GetInt returns 0 for a key never set, so a fresh install reads a max level of 0.
		return PlayerPrefs.GetInt ("MaxLevelGame"); 
	}

	public static void SetStar_InLevel(int level, int numStar){
		// One key per level, made by appending the number: level 3 uses NumStarInLevel3, and
		// levels never saved read 0 stars.
		PlayerPrefs.SetInt ("NumStarInLevel" + level, numStar); 
	}

	public static int GetStar_InLevel(int level){
		return PlayerPrefs.GetInt ("NumStarInLevel" + level); 
	}


	public static void SetTotalStarLevel(int star){
		// This key contains spaces, unlike the others, so readers must use exactly the same
		// string.
		PlayerPrefs.SetInt ("Total Star Level", star);
	}

	public static int GetTotalStarLevel(){
		return PlayerPrefs.GetInt ("Total Star Level");
	}

	public static void SetTotalCoinGame(int coin){
		PlayerPrefs.SetInt ("Total_Coin_InGame", coin);
	}

	public static int GetTotalCoinGame(){
		return PlayerPrefs.GetInt ("Total_Coin_InGame");
	}

	public static void SetTotal_AoChoang_Shop(int numAoChoang){
		PlayerPrefs.SetInt ("Total_AoChoang_InShop", numAoChoang);
	}

	public static int GetTotal_AoChoang_Shop(){
		return PlayerPrefs.GetInt ("Total_AoChoang_InShop");
	}
		
	public static void SetNum_AoChoang_Select(int numAoChoang){
		PlayerPrefs.SetInt ("Num_AoChoang_Select", numAoChoang);
	}

	public static int GetNum_AoChoang_Select(){
		return PlayerPrefs.GetInt ("Num_AoChoang_Select");
	}

	public static void SetTotal_Dan_Shop(int numDan){
		PlayerPrefs.SetInt ("Total_Dan_InShop", numDan);
	}

	public static int GetTotal_Dan_Shop(){
		return PlayerPrefs.GetInt ("Total_Dan_InShop");
	}

	public static void SetNum_Dan_Select(int numDan){
		PlayerPrefs.SetInt ("Num_Dan_Select", numDan);
	}

	public static int GetNum_Dan_Select(){
		return PlayerPrefs.GetInt ("Num_Dan_Select");
	}

	public static void SetTotal_Khien_Shop(int numKhien){
		PlayerPrefs.SetInt ("Total_Khien_InShop", numKhien);
	}

	public static int GetTotal_Khien_Shop(){
		return PlayerPrefs.GetInt ("Total_Khien_InShop");
	}

	public static void SetNum_Khien_Select(int numKhien){
		PlayerPrefs.SetInt ("Num_Khien_Select", numKhien);
	}

	public static int GetNum_Khien_Select(){
		return PlayerPrefs.GetInt ("Num_Khien_Select");
	}

	public static void SetLevelClickVideo(int level){
		PlayerPrefs.SetInt ("SetLevelClickVideo", level);
	}

	public static int GetLevelClickVideo(){
		return PlayerPrefs.GetInt ("SetLevelClickVideo");
	}
		
	public static void SetBoolInApp(int inapp){
		// Flags are stored as ints whose values the callers choose; an unset flag reads 0.
		PlayerPrefs.SetInt ("SetBoolInApp", inapp);
	}

	public static int GetBoolInApp(){
		return PlayerPrefs.GetInt ("SetBoolInApp");
	}

	public static void SetBool_Go_Main(int main){
		PlayerPrefs.SetInt ("SetBool_Go_Main", main);
	}

	public static int GetBool_Go_Main(){
		return PlayerPrefs.GetInt ("SetBool_Go_Main");
	}

	public static void SetTotalLength_Run(int length){
		// The three bonus-gift lengths below are separate keys; nothing here links or checks them
		// against each other.
		PlayerPrefs.SetInt ("TotalLength_Run_BonusGift", length);
	}

	public static int GetTotalLength_Run(){
		return PlayerPrefs.GetInt ("TotalLength_Run_BonusGift");
	}

	public static void SetLength_OneDot(int length){
		PlayerPrefs.SetInt ("Length_OneDot_BonusGift", length);
	}

	public static int GetLength_OneDot(){
		return PlayerPrefs.GetInt ("Length_OneDot_BonusGift");
	}

	public static void SetLength_GetGift(int length){
		PlayerPrefs.SetInt ("Length_GetGift", length);
	}

	public static int GetLength_GetGift(){
		return PlayerPrefs.GetInt ("Length_GetGift");
	}

}
