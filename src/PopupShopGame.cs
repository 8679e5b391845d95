/*
 * Runs the shop popup. It spends coins on AoChoang, Khien and Dan, grants coins for a rewarded
 * video or an in-app purchase, and keeps its labels in step with the totals in CacheGame. Start
 * loads every price and reward from RemoteConfigManager and then calls SetShow. SetShow paints all
 * labels and, when there is no internet, greys out and disables the video and in-app offers. The
 * Btn_ methods only start an ad or a purchase; coins are added later, when the matching CallBack
 * method is invoked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorleNoGame.Tools;

public class PopupShopGame : MonoBehaviour
{
	/// <summary>
	/// Coin prices for each item and coin rewards for the video and in-app offers, all read in
	/// Start from remote config keys of the same names.
	/// </summary>
	private int numCoin_BuyAoChoang;
    private int numCoin_BuyKhien;
    private int numCoin_BuyDan;
    private int numCoin_GetWatchAds;
    private int numCoin_InApp_2USD;
    private int numCoin_InApp_5USD;
    /// <summary>
    /// Gate against repeated video rewards: CallBack clears it after granting coins, and
    /// ReadyAddAgain sets it again two seconds later.
    /// </summary>
    private bool readyaddCoin = true;

    public UILabel         lCoin_BuyAoChoang;
    public UILabel         lCoin_BuyKhien;
    public UILabel         lCoin_BuyDan;
    public UILabel         lCoin_GetWatchAds;
    public UILabel         lCoin_InApp_2USD;
    public UILabel         lCoin_InApp_5USD;
    public UILabel         lTotalAoChoang;
    public UILabel         lTotalKhien;
    public UILabel         lTotalDan;
    public UILabel         lTotalCoinTop;
    private int typeVideoShow;
	public UISprite  sBG_GetWatchAds;
	public UISprite sBG_InApp_2usd;
	public UISprite sBG_InApp_5usd;
	public UISprite sCoin_GetWatchAds;
	public UISprite sCoin_InApp_2usd;
	public UISprite sCoin_InApp_5usd;
	public BoxCollider collider_GetWatchAds;
	public BoxCollider collider_InApp_2usd;
	public BoxCollider collider_InApp_5usd;

	 void Start ()
    {
	     numCoin_BuyAoChoang = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		     ("numCoin_BuyAoChoang").LongValue;
	     numCoin_BuyKhien = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		     ("numCoin_BuyKhien").LongValue;
	     numCoin_BuyDan = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		     ("numCoin_BuyDan").LongValue;
	     numCoin_GetWatchAds = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		     ("numCoin_GetWatchAds").LongValue;
	     numCoin_InApp_2USD = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		     ("numCoin_InApp_2USD").LongValue;
	     numCoin_InApp_5USD = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue
		     ("numCoin_InApp_5USD").LongValue;
	     readyaddCoin = true;
	     SetShow ();
    }

	public void SetShow()
	{
		lCoin_BuyAoChoang.text = string.Empty+numCoin_BuyAoChoang;
        lCoin_BuyKhien.text = string.Empty + numCoin_BuyKhien;
        lCoin_BuyDan.text = string.Empty + numCoin_BuyDan;
        lCoin_GetWatchAds.text = string.Empty + numCoin_GetWatchAds;
        lCoin_InApp_2USD.text = string.Empty + numCoin_InApp_2USD;
        lCoin_InApp_5USD.text = string.Empty + numCoin_InApp_5USD;
        lTotalAoChoang.text = string.Empty+ CacheGame.GetTotal_AoChoang_Shop ();
        lTotalKhien.text = string.Empty+CacheGame.GetTotal_Khien_Shop ();
        lTotalDan.text = string.Empty+CacheGame.GetTotal_Dan_Shop ();
        lTotalCoinTop.text = string.Empty+CacheGame.GetTotalCoinGame ();
		// The offers can only be switched off here; nothing in this class switches them back on.
		RequestTypeVideoads ();
	}

	public void Btn_Exit()
	{
		TCore.SoundManager.PlayClickButton();
		gameObject.SetActive (false);
		// Refreshes the select popup's counters so new stock shows there, e.g. a "+" becoming
		// "0/3" after the first purchase.
		SelectLevelScene.Instance.popupSelectLevel.GetComponent<PopupSelect> ().Set_ShowItemButton ();
	}

	public void Btn_Buy_AoChoang()
	{
		
		Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_Btn_Buy_AoChoang");
		// A purchase needs at least the price in coins; e.g. 120 coins at price 100 leaves 20
		// coins and one more AoChoang in stock. Without enough coins, only the click event is
		// logged and no sound plays.
		if (CacheGame.GetTotalCoinGame() >= numCoin_BuyAoChoang)
		{
			TCore.SoundManager.PlayClickButton();
			Firebase.Analytics.FirebaseAnalytics.LogEvent("Buy_AoChoang_Done");
			CacheGame.SetTotalCoinGame(CacheGame.GetTotalCoinGame() - numCoin_BuyAoChoang);
			CacheGame.SetTotal_AoChoang_Shop(CacheGame.GetTotal_AoChoang_Shop() + 1);
            lTotalCoinTop.text = string.Empty + CacheGame.GetTotalCoinGame();
			lTotalAoChoang.text = string.Empty + CacheGame.GetTotal_AoChoang_Shop();
		}
		
	}

	public void Btn_Buy_Khien()
	{
		
		Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_Btn_Buy_Khien");
		// Same flow as Btn_Buy_AoChoang, for Khien.
		if (CacheGame.GetTotalCoinGame() >= numCoin_BuyKhien)
		{
			TCore.SoundManager.PlayClickButton();
			Firebase.Analytics.FirebaseAnalytics.LogEvent("Buy_Khien_Done");
			CacheGame.SetTotalCoinGame(CacheGame.GetTotalCoinGame() -numCoin_BuyKhien);
			CacheGame.SetTotal_Khien_Shop(CacheGame.GetTotal_Khien_Shop() + 1);
			lTotalCoinTop.text = string.Empty + CacheGame.GetTotalCoinGame();
			lTotalKhien.text = string.Empty + CacheGame.GetTotal_Khien_Shop();
		}
		
	}

	public void Btn_Buy_Dan()
	{
		
		Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_Btn_Buy_Dan");
		// Same flow as Btn_Buy_AoChoang, for Dan.
		if (CacheGame.GetTotalCoinGame() >= numCoin_BuyDan)
		{
			TCore.SoundManager.PlayClickButton();
			Firebase.Analytics.FirebaseAnalytics.LogEvent("Buy_Dan_Done");
			CacheGame.SetTotalCoinGame(CacheGame.GetTotalCoinGame() - numCoin_BuyDan);
			CacheGame.SetTotal_Dan_Shop(CacheGame.GetTotal_Dan_Shop() + 1);
			lTotalCoinTop.text = string.Empty + CacheGame.GetTotalCoinGame();
			lTotalDan.text = string.Empty + CacheGame.GetTotal_Dan_Shop();
		}
		
	}

	public void Btn_WatchVideoAds()
    {
        // The ad network is picked at click time by ShowTypeVideoads; no coins are added here, but
        // in CallBackShowVideo.
        ShowTypeVideoads();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_VideoAds_Shop");
    }

	public void Btn_InApp_2USD()
	{
		// Only starts the store purchase; the coins come in CallBackInApp_2USD when that is
		// invoked.
		PersistentSingleton<UnityIAPManager>.Instance.BuyProductID ("inapp_2usd");
		Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_InApp_2USD_Shop");
	
	}

	public void Btn_InApp_5USD()
	{
		PersistentSingleton<UnityIAPManager>.Instance.BuyProductID ("inapp_5usd");
		Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_InApp_5USD_Shop");

	}

    public void RequestTypeVideoads()
    {
       
        // Only the no-connection case is handled; with a connection, the offers keep the labels
        // and colliders SetShow left them with.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {      
            lCoin_GetWatchAds.text = "000";
		    sBG_GetWatchAds.spriteName = "bg_item_shop_2_hide";
		    sCoin_GetWatchAds.spriteName = "coin_shop_2_hide";
		    collider_GetWatchAds.enabled = false;

            lCoin_InApp_2USD.text = "0000";
			 sBG_InApp_2usd.spriteName =  "bg_item_shop_2_hide";
			 sCoin_InApp_2usd.spriteName =  "coin_shop_2_hide";
			 collider_InApp_2usd.enabled = false;

            lCoin_InApp_5USD.text = "0000";
			 sBG_InApp_5usd.spriteName = "bg_item_shop_2_hide";
			 sCoin_InApp_5usd.spriteName = "coin_shop_2_hide";
			 collider_InApp_5usd.enabled = false;
            
        }

    }

    public void ShowTypeVideoads()
    {
        // A remote value of 2 picks Unity Ads; any other value, including 0, goes to ShowAdmob.
        typeVideoShow = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue("VideoAds").LongValue;
        if (typeVideoShow == 2)
        {
            ShowUnityads.Instance.ShowUnityAds();
        }
        else
        {
            PersistentSingleton<ShowAdmob>.Instance.ShowVideoAd();
        }
    }
    
    //callback AdMob
    public void CallBackShowVideo()
    {
        // StartCoroutine is called by name, and Unity only starts coroutines while this popup's
        // GameObject is active.
        StartCoroutine ("CallBack");
    }

	IEnumerator CallBack()
	{
		yield return new WaitForSeconds(0.3f);
        Debug.LogError("readyaddCoin " + readyaddCoin);
        // Callbacks that arrive while readyaddCoin is false add nothing, so only one reward is
        // granted per two-second window after a grant.
        if (readyaddCoin)
        {
            TCore.SoundManager.Coin();
            CacheGame.SetTotalCoinGame(CacheGame.GetTotalCoinGame() + numCoin_GetWatchAds);
            lTotalCoinTop.text = string.Empty + CacheGame.GetTotalCoinGame();
            readyaddCoin = false;
            StartCoroutine("ReadyAddAgain");
        }
	}

    IEnumerator ReadyAddAgain()
    {
        yield return new WaitForSeconds(2f);
        readyaddCoin = true;
    }

	public void CallBackInApp_2USD()
	{
		TCore.SoundManager.Coin();
		CacheGame.SetTotalCoinGame(CacheGame.GetTotalCoinGame() + numCoin_InApp_2USD);
		lTotalCoinTop.text = string.Empty + CacheGame.GetTotalCoinGame();
		// Records in CacheGame that an in-app purchase was made; the 5 USD callback sets the same
		// flag.
		CacheGame.SetBoolInApp (1);
		Firebase.Analytics.FirebaseAnalytics.LogEvent("InApp_2USD_Done");
		// Reports the purchase to FacebookManager with its name, amount and label.
		PersistentSingleton<FacebookManager>.Instance.LogBuyItem ("InApp_2USD", 2.0f, "2USD");
	}

	public void CallBackInApp_5USD()
	{
		TCore.SoundManager.Coin();
		CacheGame.SetTotalCoinGame(CacheGame.GetTotalCoinGame() + numCoin_InApp_5USD);
		lTotalCoinTop.text = string.Empty + CacheGame.GetTotalCoinGame();
		CacheGame.SetBoolInApp (1);
		Firebase.Analytics.FirebaseAnalytics.LogEvent("InApp_5USD_Done");
		PersistentSingleton<FacebookManager>.Instance.LogBuyItem ("InApp_5USD", 5.0f, "5USD");
	}

   
}
