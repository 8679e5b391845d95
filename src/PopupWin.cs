/*
 * Runs the win popup. When it appears, it shows the stars earned in the main scene, settles the
 * bullet stock, decides whether to offer a Next button, may raise the saved max level to 17, and
 * logs the pass. Its three buttons clear the run's flags, load SelectLevel and then call
 * ShowAdmob's ShowAd. Only ButtonNext changes GameContex.curLevel, moving it to
 * GameContex.nextLevel when allowed.
 */
using UnityEngine;
using DorleNoGame.Tools;


public class PopupWin : MonoBehaviour {

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject effectWin;
    public GameObject btnNext;
    public GameObject lGetStars;
    public GameObject lMaster;

    // Use this for initialization
    void Start () {
        TCore.SoundManager.GameWin();
        Set_ShowPopup();
        GameContex.isShield = false;
        TCore.SoundManager.KeoCo();
        MainScene.Instance.isStopClick = true;
        MainScene.Instance.moveButton_Parent.SetActive(false);
        // Same bullet settlement as the lose popup; e.g. 3 selected and 1 left lowers the shop
        // total by 2.
        if (CacheGame.GetNum_Dan_Select() > GameContex.numBullet)
        {
            int numDanRemove = CacheGame.GetNum_Dan_Select() - GameContex.numBullet;
            CacheGame.SetNum_Dan_Select(GameContex.numBullet);
            CacheGame.SetTotal_Dan_Shop(CacheGame.GetTotal_Dan_Shop() - numDanRemove);
        }
        // Level 16 offers no Next until the total star count reaches 48; e.g. with 45 stars,
        // lGetStars shows instead. Level 17 shows lMaster instead of Next.
        if (GameContex.curLevel == 16 && CacheGame.GetTotalStarLevel() < 48)
        {
            btnNext.SetActive(false);
            lGetStars.SetActive(true);
        }
        else if (GameContex.curLevel == 17)
        {
            btnNext.SetActive(false);
            lMaster.SetActive(true);
        }
        // Raises max level to 17 once it is at least 16 and stars reach 48, after which
        // LevelItemObj treats level 17 as reached.
        if (CacheGame.GetMaxLevel() >= 16 && CacheGame.GetTotalStarLevel() >= 48)
        {
            CacheGame.SetMaxLevel(17);
        }
        MainScene.Instance.popupGiftBar.SetActive(true);
        
        PersistentSingleton<FacebookManager>.Instance.LogCompleteLevel(string.Empty+GameContex.curLevel);

        Firebase.Analytics.FirebaseAnalytics.LogEvent("Pass_Level_" + GameContex.curLevel,"Main_Scene",1d);
        
    }

    public void Set_ShowPopup()
    {
        // Stars are only switched on here; a count outside 1 to 3 leaves all three as they were.
        switch (MainScene.Instance.numStarInMain)
        {
            case 1:
            star1.SetActive(true);
            break;

            case 2:
            star1.SetActive(true);
            star2.SetActive(true);
            break;

            case 3:
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
            break;

            default:
                break;
        }
    }
    public void ButtonNext()
    {
        // Moves to nextLevel only below level 16, or at 16 with 48 stars, the same condition Start
        // uses; at 17, curLevel stays unchanged.
        if (GameContex.curLevel < 16 || (GameContex.curLevel == 16 && CacheGame.GetTotalStarLevel() >= 48))
        {
            GameContex.curLevel = GameContex.nextLevel;
        }
        GameContex.isClickBtnFromMain = true;
        TCore.SoundManager.PlayClickButton();
        MainScene.Instance.isStopClick = true;
        GameContex.isSupperMario = false;
        GameContex.isShield = false;
        GameContex.numBullet = 0;
        Firebase.Analytics.FirebaseAnalytics.LogEvent("PPWin_Click_BtnNext_Lv_" + GameContex.curLevel, "Popup_Win",1d);
      
     
        // Next also loads SelectLevel rather than Main, so the player starts the new level from
        // there.
        Application.LoadLevel("SelectLevel");
        PersistentSingleton<ShowAdmob>.Instance.ShowAd ();
    
    }
    public void ButtonRestart()
    {
        GameContex.isClickBtnFromMain = true;
        TCore.SoundManager.PlayClickButton();
        MainScene.Instance.isStopClick = true;
        GameContex.isSupperMario = false;
        GameContex.isShield = false;
        GameContex.numBullet = 0;
        Firebase.Analytics.FirebaseAnalytics.LogEvent("PPWin_Click_BtnRestart_Lv_" + GameContex.curLevel, "Popup_Win",1d);
    
 
    
        Application.LoadLevel("SelectLevel");
        PersistentSingleton<ShowAdmob>.Instance.ShowAd ();
    }
    public void ButtonHome()
    {
        TCore.SoundManager.PlayClickButton();
        MainScene.Instance.isStopClick = true;
        GameContex.isSupperMario = false;
        GameContex.isShield = false;
        GameContex.numBullet = 0;
        Firebase.Analytics.FirebaseAnalytics.LogEvent("PPWin_Click_BtnHome_Lv_" + GameContex.curLevel, "Popup_Win",1d);
        
        
        Application.LoadLevel("SelectLevel");
        PersistentSingleton<ShowAdmob>.Instance.ShowAd ();
    }

}
