/*
 * Handles the pause popup's buttons. Resume turns input and the movement buttons back on and
 * restores Time.timeScale to 1. Restart and Home both clear the power-up flags and load the
 * SelectLevel scene, and Home also settles the bullet stock first.
 */
using UnityEngine;
using DorleNoGame.Tools;

public class PopupPause : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        	
    }
    public void ButtonResume()
    {
        MainScene.Instance.isStopClick = false;
        MainScene.Instance.moveButton_Parent.SetActive(true);
        TCore.SoundManager.PlayClickButton();
        gameObject.SetActive(false);
        // Restoring Time.timeScale to 1 lets time-scaled updates and physics run again.
        Time.timeScale = 1f;
    }

    public void ButtonRestart()
    {
        GameContex.isClickBtnFromMain = true;
        TCore.SoundManager.PlayClickButton();
        MainScene.Instance.isStopClick = true;
        GameContex.isSupperMario = false;
        GameContex.isShield = false;
        GameContex.numBullet = 0;
     
      
        // Restart returns to SelectLevel rather than reloading Main directly.
        Application.LoadLevel("SelectLevel");
        PersistentSingleton<ShowAdmob>.Instance.ShowAd ();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("PPPause_Click_BtnRestart_Lv_" + GameContex.curLevel, "Popup_Win",1d);
       
    }
    public void ButtonHome()
    {
        TCore.SoundManager.PlayClickButton();
        // Same bullet settlement as the win and lose popups: selected bullets no longer in
        // GameContex.numBullet leave the shop total; e.g. 4 selected and 1 left removes 3.
        if (CacheGame.GetNum_Dan_Select() > GameContex.numBullet)
        {
            int numDanRemove = CacheGame.GetNum_Dan_Select() - GameContex.numBullet;
            CacheGame.SetNum_Dan_Select(GameContex.numBullet);
            CacheGame.SetTotal_Dan_Shop(CacheGame.GetTotal_Dan_Shop() - numDanRemove);
        }
        MainScene.Instance.isStopClick = true;
        GameContex.isSupperMario = false;
        GameContex.isShield = false;
        GameContex.numBullet = 0;
        Application.LoadLevel("SelectLevel");
        PersistentSingleton<ShowAdmob>.Instance.ShowAd ();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("PPPause_Click_BtnHome_Lv_" + GameContex.curLevel, "Popup_Pause",1d);
       

    }


}
