/*
 * Runs the lose popup. When it appears, it settles the bullet stock, plays the game-over sound,
 * logs the loss, and clears the run's power-up flags in GameContex. Each of its buttons resets
 * that state, loads the SelectLevel scene and then calls ShowAdmob's ShowAd.
 */
using UnityEngine;
using DorleNoGame.Tools;

public class PopupLose : MonoBehaviour
{
    
	

	// Use this for initialization
	void Start ()
    {
        
        // If fewer bullets remain than were selected, the used ones leave the shop total; e.g.
        // with 5 selected and 2 left, the selection becomes 2 and the shop total drops by 3.
        if (CacheGame.GetNum_Dan_Select() > GameContex.numBullet)
        {
            int numDanRemove = CacheGame.GetNum_Dan_Select() - GameContex.numBullet;
            CacheGame.SetNum_Dan_Select(GameContex.numBullet);
            CacheGame.SetTotal_Dan_Shop(CacheGame.GetTotal_Dan_Shop() - numDanRemove);
        }
        TCore.SoundManager.GameOver();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Lose_Level_" + GameContex.curLevel,"Main_Scene",1d);
   
        // Blocks further input in the main scene and hides the movement buttons behind the popup.
        MainScene.Instance.isStopClick = true;
        GameContex.isSupperMario = false;
        GameContex.isShield = false;
        GameContex.numBullet = 0;
        MainScene.Instance.moveButton_Parent.SetActive(false);
        MainScene.Instance.popupGiftBar.SetActive(true);
      
    }

    public void ButtonRestart()
    {
        GameContex.isClickBtnFromMain = true;
        TCore.SoundManager.PlayClickButton();
        MainScene.Instance.isStopClick = true;
        GameContex.isSupperMario = false;
        GameContex.isShield = false;
        GameContex.numBullet = 0;
        Firebase.Analytics.FirebaseAnalytics.LogEvent("PPLose_Click_BtnRestart_Lv_" + GameContex.curLevel, "Popup_Win",1d);
      
  
        // Restart returns to SelectLevel rather than reloading Main, with isClickBtnFromMain set.
        Application.LoadLevel("SelectLevel");
	    PersistentSingleton<ShowAdmob>.Instance.ShowAd ();
    }
    public void ButtonHome()
    {
        TCore.SoundManager.PlayClickButton();
        GameContex.isSupperMario = false;
        GameContex.isShield = false;
        Firebase.Analytics.FirebaseAnalytics.LogEvent("PPLose_Click_BtnHome_Lv_" + GameContex.curLevel, "Popup_Lose",1d);
      
        Application.LoadLevel("SelectLevel");
        PersistentSingleton<ShowAdmob>.Instance.ShowAd ();

    }
}
