/*
 * Runs a video-ad gift box: a button that, after an ad, opens a panel of bricks with gifts behind
 * them. Start rolls which gift the player gets and places the box at a per-level position. Each
 * time the box enters the run window, Update checks connectivity and hides the button when
 * offline. ShowTypeVideoads picks the ad service from remote config. Both callbacks hide the
 * button and clear the player's movement flags, but only CallBackShowVideo opens the brick panel,
 * where Hide_Box_Gift reveals the other gifts under the bricks that were not picked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DorleNoGame.Tools;

public class Gift_Manager : MonoBehaviour
{

	private float numRandom;
	public int numberBrickTrigger;
	public string giftShow;
	
	public tk2dButton clickUnityads_btn;
	public GameObject panel_BrickGift;

	public List<GameObject> listBrick_Obj;
	public List<GameObject> listGift_Obj;

	private float anchorRunLeft;
	private float anchorRunRight;
	private Transform transformCache;
	private bool requestloadAds;
	private int typeVideoShow;
	public GameObject sClick;
	public List<Transform> listPos_GiftPanel;

	void Start()
	{
		clickUnityads_btn.ButtonDownEvent += TiviButtonClickTK2D;
		RanDom_TypeGift();

		transformCache = gameObject.transform;
		
		// curLevel is 1-based, so level 1 uses the first position, and the list needs one entry
		// per level.
		Transform trans_ = listPos_GiftPanel[GameContex.curLevel - 1];
		transformCache.localPosition = new Vector3(trans_.localPosition.x, trans_.localPosition.y, 0);
		
		if(GameContex.curLevel == 1)
		{
			sClick.SetActive(true);
		}

	}

	void Update()
	{
		anchorRunLeft = MainScene.Instance.anchorEnemyRunLeft;
		anchorRunRight = MainScene.Instance.anchorEnemyRunRight;

		if(transformCache.localPosition.x > anchorRunLeft & transformCache.localPosition.x < anchorRunRight)
		{
			// requestloadAds limits the check to once per entry into the window; leaving the
			// window clears the flag so the next entry checks again.
			if(!requestloadAds)
			{
				RequestTypeVideoads();
				requestloadAds = true;
			}
		}
		else
		{
			requestloadAds = false;
		}
	}

	public void RanDom_TypeGift()
	{
		// Range(1, 1000) excludes 1000, so this gives 0.1 to 99.9: about 15% each for the first
		// two gifts and 35% each for the last two.
		numRandom = (Random.Range(1, 1000) / 10f);

		if(numRandom <= 15)
		{
			giftShow = "giap";
			// The rolled gift leaves listGift_Obj, so only the others remain for Hide_Box_Gift;
			// each branch's index matches the list in its starting order.
			listGift_Obj.RemoveAt(0);
		}
		else if(numRandom <= 30)
		{
			giftShow = "khien";
			listGift_Obj.RemoveAt(1);
		}
		else if(numRandom <= 65)
		{
			giftShow = "dan";
			listGift_Obj.RemoveAt(2);
		}
		else if(numRandom <= 100)
		{
			giftShow = "coin";
			listGift_Obj.RemoveAt(3);
		}
	}
	
	public void Hide_Box_Gift()
	{
		// numberBrickTrigger is 1-based; the chosen brick leaves the list, so only the other
		// bricks get a gift revealed.
		listBrick_Obj.RemoveAt(numberBrickTrigger - 1);
		clickUnityads_btn.gameObject.GetComponent<tk2dSpriteAnimator>().Play("tivi_hide");
		clickUnityads_btn.gameObject.GetComponent<BoxCollider>().enabled = false;

		foreach(GameObject brick_Obj in listBrick_Obj)
		{
			brick_Obj.GetComponent<BoxCollider2D>().enabled = false;
			brick_Obj.GetComponent<tk2dSpriteAnimator>().Play("brick_gift_hide");
			
			// Each pick is removed from the list, so no gift shows under two bricks; this needs at
			// least as many gifts left as bricks.
			int numRandom = Random.Range(0, listGift_Obj.Count);
			
			GameObject gift_Obj = listGift_Obj[numRandom];
			listGift_Obj.RemoveAt(numRandom);
			
			gift_Obj.SetActive(true);
			Transform tranGift = gift_Obj.transform;
			tranGift.parent = brick_Obj.transform;
			tranGift.localPosition = Vector3.zero;
		}

		StartCoroutine("HideGift");
	}

	IEnumerator HideGift()
	{
		yield return new WaitForSeconds(1.38f);
		panel_BrickGift.SetActive(false);
	}

	public void RequestTypeVideoads()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			clickUnityads_btn.gameObject.GetComponent<tk2dSpriteAnimator> ().Play ("tivi_hide");
			clickUnityads_btn.gameObject.GetComponent<BoxCollider> ().enabled = false;
			sClick.SetActive (false);
		}
	}

	public void ShowTypeVideoads()
	{
		// A remote value of 2 selects Unity Ads; any other value goes to AdMob.
		typeVideoShow = (int)PersistentSingleton<RemoteConfigManager>.Instance.GetValue("VideoAds").LongValue;
		
		if(typeVideoShow == 2)
		{
			ShowUnityads.Instance.ShowUnityAds();
		}
		else 
		{
			PersistentSingleton<ShowAdmob>.Instance.ShowVideoAd();
		}
	}

	public void CallBackShowVideo()
	{
		clickUnityads_btn.gameObject.GetComponent<tk2dSpriteAnimator>().Play("tivi_hide");
		clickUnityads_btn.gameObject.GetComponent<BoxCollider>().enabled = false;
		panel_BrickGift.SetActive(true);
			sClick.SetActive(false);
		MainScene.Instance.isPlayerLeft = false;
		MainScene.Instance.isPlayerRight = false;
		MainScene.Instance.isPlayerJump = false;
	}
	
	public void CallBackShowVideo_WhenClose()
	{
		clickUnityads_btn.gameObject.GetComponent<tk2dSpriteAnimator>().Play("tivi_hide");
		clickUnityads_btn.gameObject.GetComponent<BoxCollider>().enabled = false;
		sClick.SetActive(false);
		MainScene.Instance.isPlayerLeft = false;
		MainScene.Instance.isPlayerRight = false;
		MainScene.Instance.isPlayerJump = false;
	}

	public void TiviButtonClickTK2D(tk2dButton button_)
	{
		ShowTypeVideoads();

		Firebase.Analytics.FirebaseAnalytics.LogEvent ("Click_VideoAds_GamePlay");
	}
}
