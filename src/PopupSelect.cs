/*
 * Drives the popup shown before a level starts. It shows the level number, the stars earned on
 * that level, and an AoChoang, Khien and Dan counter each written as selected/max. Start reads the
 * per-item maxima from RemoteConfigManager, so any counter painted before Start runs shows 0 as
 * its max. Clicking an item adds one to that item's selection while stock and cap allow; otherwise
 * it may open the shop. The selections are kept in CacheGame, and Btn_Play then loads the Ready
 * scene.
 */
using UnityEngine;
using DorleNoGame.Tools;

public class PopupSelect : MonoBehaviour
{
    public UILabel lNumLevel;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public UILabel		lNumAoChoang;
    public UILabel		lNumDan;
    public UILabel		lNumKhien;
    /// <summary>
    /// Caps on how many of each item can be selected for one level, read once in Start from remote
    /// config keys of the same names.
    /// </summary>
    private int numDanSelectMax;
    private int numAoChoangSelectMax;
    private int numKhienSelectMax;

    void Start ()
    {
	    numDanSelectMax = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		    ("numDanSelectMax").LongValue;
	    numAoChoangSelectMax = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		    ("numAoChoangSelectMax").LongValue;
	    numKhienSelectMax = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		    ("numKhienSelectMax").LongValue;
	    // Labels are repainted here because the caps used in the selected/max text have only just
	    // been loaded.
	    Set_ShowItemButton ();
    }

    public void Btn_Play()
    {
        TCore.SoundManager.PlayClickButton();
        Application.LoadLevel("Ready");
    }

    public void Set_ShowPopup()
    {
        // GameContex.curLevel is set by LevelItemObj.OnClick just before this is called.
        lNumLevel.text = "Level " + GameContex.curLevel;
	    Set_ShowItemButton ();

        // Stars are only switched on here. Btn_Exit switches all three off again, so reopening the
        // popup for a level with fewer stars starts from none.
        switch (CacheGame.GetStar_InLevel(GameContex.curLevel))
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

    public void Set_ShowItemButton()
    {
        // An item with no shop stock shows a large "+" instead of a count, matching Btn_AoChoang,
        // which opens the shop in that case. Otherwise it shows selected/max, e.g. "2/3".
        if (CacheGame.GetTotal_AoChoang_Shop() == 0)
        {
            lNumAoChoang.text="+";
            lNumAoChoang.fontSize = 51;
        }
        else
        {
            lNumAoChoang.text = CacheGame.GetNum_AoChoang_Select()+"/"+numAoChoangSelectMax;
            lNumAoChoang.fontSize = 28;
        }

        if (CacheGame.GetTotal_Dan_Shop() == 0)
        {
            lNumDan.text="+";
            lNumDan.fontSize = 51;
        }
        else
        {
            lNumDan.text = CacheGame.GetNum_Dan_Select()+"/" + numDanSelectMax;
            lNumDan.fontSize = 28;
        }

        if (CacheGame.GetTotal_Khien_Shop() == 0)
        {
            lNumKhien.text="+";
            lNumKhien.fontSize = 51;
        }
        else
        {
            lNumKhien.text = CacheGame.GetNum_Khien_Select()+"/" + numKhienSelectMax;
            lNumKhien.fontSize = 28;
        }

    }

    public void Btn_Exit()
    {
        TCore.SoundManager.PlayClickButton();
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Btn_AoChoang()
    {
        TCore.SoundManager.PlayClickButton();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_Btn_AoChoang_PPSelectLV");
    
        // Opens the shop when there is no stock or all stock is already selected, but only while
        // the cap is not reached. E.g. stock 2, selected 2 and cap 3 opens the shop, while
        // selected 3 with cap 3 does nothing.
        if (CacheGame.GetTotal_AoChoang_Shop() == 0 || CacheGame.GetNum_AoChoang_Select() >= CacheGame.GetTotal_AoChoang_Shop())
        {
            if (CacheGame.GetNum_AoChoang_Select() < numAoChoangSelectMax)
            {
                SelectLevelScene.Instance.ShowShop();
            }
        }
        else
        {
            // Otherwise the selection rises by one, bounded by both stock and cap; e.g. with stock
            // 5 and cap 3, the selection goes 0, 1, 2, 3 and then stops.
            if (CacheGame.GetNum_AoChoang_Select() < CacheGame.GetTotal_AoChoang_Shop() && CacheGame.GetNum_AoChoang_Select() < numAoChoangSelectMax)
            {
                CacheGame.SetNum_AoChoang_Select(CacheGame.GetNum_AoChoang_Select() + 1);
                lNumAoChoang.text = CacheGame.GetNum_AoChoang_Select()+ "/" + numAoChoangSelectMax;
            }
        }
    }

    public void Btn_Khien()
    {
        TCore.SoundManager.PlayClickButton();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_Btn_Khien_PPSelectLV");
   
        // Same rules as Btn_AoChoang, applied to the Khien counts and numKhienSelectMax.
        if (CacheGame.GetTotal_Khien_Shop() == 0 || CacheGame.GetNum_Khien_Select() >= CacheGame.GetTotal_Khien_Shop())
        {
            if (CacheGame.GetNum_Khien_Select() < numKhienSelectMax)
            {
                SelectLevelScene.Instance.ShowShop();
            }
        }
        else
        {
            if (CacheGame.GetNum_Khien_Select() < CacheGame.GetTotal_Khien_Shop() && CacheGame.GetNum_Khien_Select() < numKhienSelectMax)
            {
                CacheGame.SetNum_Khien_Select(CacheGame.GetNum_Khien_Select() + 1);
                lNumKhien.text = CacheGame.GetNum_Khien_Select() + "/" + numKhienSelectMax;
            }
        }
    }

    public void Btn_Dan()
    {
        TCore.SoundManager.PlayClickButton();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_Btn_Dan_PPSelectLV");
      
        // Same rules for Dan. The win, lose and pause popups later compare this selection with
        // GameContex.numBullet and remove the used bullets from the shop total.
        if (CacheGame.GetTotal_Dan_Shop() == 0 || CacheGame.GetNum_Dan_Select() >= CacheGame.GetTotal_Dan_Shop())
        {
            if (CacheGame.GetNum_Dan_Select() < numDanSelectMax)
            {
                SelectLevelScene.Instance.ShowShop();
            }
        }
        else
        {
            if (CacheGame.GetNum_Dan_Select() < CacheGame.GetTotal_Dan_Shop() && CacheGame.GetNum_Dan_Select() < numDanSelectMax)
            {
                CacheGame.SetNum_Dan_Select(CacheGame.GetNum_Dan_Select() + 1);
                lNumDan.text = CacheGame.GetNum_Dan_Select()+"/" + numDanSelectMax;
            }
        }
        
    }
} // class
