/*
 * Handles in-game buttons: restart, pause, and using two stored items. Start points
 * MainScene.transPlayerUser at the player transform for the current level; the item buttons read
 * it to place the objects they spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainButton : MonoBehaviour
{
	public GameObject nam_Phongto_Obj;
	public GameObject khien_Obj;
	
	public List<Transform> list_TransPlayer;
	
	void Start()
	{
		MainScene.Instance.transPlayerUser = list_TransPlayer[GameContex.curLevel - 1];
	}

	/// <summary>
	/// Clears the power-up flags before reloading, because GameContex statics survive the scene
	/// load.
	/// </summary>
	public void Btn_Reset(tk2dButton button_)
	{
		TCore.SoundManager.PlayClickButton();
		GameContex.isSupperMario = false;
		GameContex.isShield = false;
		Application.LoadLevel("Main");
	}

	public void ButtonPause()
	{

		TCore.SoundManager.Pause();
		// Sound pauses on every press, but the popup and the freeze happen only while isStopClick
		// is unset, and setting it blocks repeat presses.
		if(!MainScene.Instance.isStopClick)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent ("Click_Btn_Pause_Main");

			MainScene.Instance.popupPause.SetActive(true);
			MainScene.Instance.moveButton_Parent.SetActive(false);
			MainScene.Instance.isStopClick = true;
			// A timescale of 0 also holds every WaitForSeconds coroutine in the scene until the
			// timescale is raised again.
			Time.timeScale = 0;
		}
	}
	
	public void Btn_Use_AoChoang()
	{
		// Each use takes one from both the selected count and the stored shop total, so the two
		// stay in step.
		if(CacheGame.GetNum_AoChoang_Select() > 0)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent ("Click_Btn_Used_AoChoang_Main");

			TCore.SoundManager.PlayClickButton();
			CacheGame.SetNum_AoChoang_Select(CacheGame.GetNum_AoChoang_Select() - 1);
			CacheGame.SetTotal_AoChoang_Shop(CacheGame.GetTotal_AoChoang_Shop() - 1);
			
			
			MainScene.Instance.lNumAoChoang.text = string.Empty + CacheGame.GetNum_AoChoang_Select();
			
			GameObject nam_Obj = Instantiate(nam_Phongto_Obj, Vector3.zero, Quaternion.identity) as GameObject;
			// localPosition is set before a parent is assigned, so it acts as a world position,
			// and assigning the parent keeps that world position. The object therefore spawns at
			// the player's local coordinates plus 0.5 in y, read as world space.
			nam_Obj.transform.localPosition = new Vector3(MainScene.Instance.transPlayerUser.localPosition.x, MainScene.Instance.transPlayerUser.localPosition.y + 0.5f, 0);
			nam_Obj.transform.parent = MainScene.Instance.Ins_Obj_Parent.transform;
		}
	}
	
	public void Btn_Use_Khien()
	{
		if(CacheGame.GetNum_Khien_Select() > 0)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent ("Click_Btn_Used_Khien_Main");

			TCore.SoundManager.PlayClickButton();
			CacheGame.SetNum_Khien_Select(CacheGame.GetNum_Khien_Select() - 1);
			CacheGame.SetTotal_Khien_Shop(CacheGame.GetTotal_Khien_Shop() - 1);
			
			
			MainScene.Instance.lNumKhien.text = string.Empty + CacheGame.GetNum_Khien_Select();
			
			
			// Same steps as Btn_Use_AoChoang, with the other prefab and counters.
			GameObject khien_Obj = Instantiate(this.khien_Obj, Vector3.zero, Quaternion.identity) as GameObject;
			khien_Obj.transform.localPosition = new Vector3(MainScene.Instance.transPlayerUser.localPosition.x, MainScene.Instance.transPlayerUser.localPosition.y + 0.5f, 0);
			khien_Obj.transform.parent = MainScene.Instance.Ins_Obj_Parent.transform;
		}
	}

}
