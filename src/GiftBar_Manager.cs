/*
 * Shows a bar of dots tracking distance run toward a gift, and lets the player claim the gift when
 * the bar is full. Start adds this run's distance (the player's x, truncated) to the stored total.
 * After 0.8 s, ChangeLengthRun counts the shown value up toward that total and redraws through
 * ShowDot on each step. ShowDot caps the stored total at the gift length and switches the bar to
 * its full state. BtnGetGift then rolls a reward, resets the total and raises the tier, and
 * Finish_GetGift redraws the bar after 2.2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GiftBar_Manager : MonoBehaviour 
{
	public UILabel lLengthRun;
	public tk2dTextMesh lNumItemAdd;
	public GameObject panelGetGift;
	
	private int numDotShow;
	
	public GameObject sGiftFullBar_Show;
	public GameObject sGiftFullBar_Hide;
	public GameObject sTouch_BtnGiftFullBar_Show;
	public BoxCollider col_btnGiftFullBar;
	public GameObject btnGetGift;
	public GameObject sTouch;
	public GameObject effect;
	
	private int lengthRunLevel;
	private int lengthRunShowDot;
	
	public List<UISprite> List_spriteDot;
	
	public List<int> numKiem_Get;
	public List<int> numXu_Get;
	public List<int> numAoChoang_Get;
	public List<int> numKhien_Get;
	
	public GameObject sKiem;
	public GameObject sXu;
	public GameObject sAochoang;
	public GameObject sKhien;
	
	
	
	
	void Start()
	{
		// First launch seeds tier one with 10 per dot and 100 for the gift, the same 10-to-1 ratio
		// that BtnGetGift keeps.
		if(!PlayerPrefs.HasKey("Length_OneDot_BonusGift"))
		{
			CacheGame.SetLength_OneDot(10);
			CacheGame.SetLength_GetGift(100);
		}
		
		lengthRunShowDot = CacheGame.GetTotalLength_Run();
		
		ShowDot();

		StartCoroutine("Start_ChangeLengthRun");
	}
		
	public void BtnGift_FullBar()
	{
		panelGetGift.SetActive(true);

		Firebase.Analytics.FirebaseAnalytics.LogEvent ("click_Btn_Gift_FullBar");
	}
	
	public void BtnGetGift()
	{
		Get_TypeGift_RanDom();
		
		effect.SetActive(true);

		StartCoroutine("Finish_GetGift");

		CacheGame.SetTotalLength_Run(0);
		lengthRunShowDot = CacheGame.GetTotalLength_Run();

		// Tiers step 10, 20, 30, 40, 50 per dot, giving gift lengths 100 to 500, and stay at 50.
		// Get_TypeGift_RanDom ran above, so the reward used the tier before this raise.
		if(CacheGame.GetLength_OneDot() < 50)
		{
			CacheGame.SetLength_OneDot(CacheGame.GetLength_OneDot() + 10);
			CacheGame.SetLength_GetGift(CacheGame.GetLength_OneDot() * 10);
		}

		Firebase.Analytics.FirebaseAnalytics.LogEvent ("click_BtnGetGift");
	}
	
	void ShowDot()
	{	
		// Integer division: a shown value of 57 with 10 per dot lights 5 dots.
		numDotShow = lengthRunShowDot / CacheGame.GetLength_OneDot();

		lLengthRun.text = string.Empty + lengthRunShowDot + "/" + CacheGame.GetLength_GetGift();

		int numDot = 0;
		foreach(UISprite sprite_ in List_spriteDot)
		{
			numDot ++;
			if(numDot <= numDotShow)
			{
				// Dot 1 and dot 10 use their own sprites, distinct from the middle ones.
				if(numDot == 1)
				{
					sprite_.spriteName = "dot_1_show";
				}
				else if(numDot == 10)
				{
					sprite_.spriteName = "dot_3_show";
				}
				else
				{
					sprite_.spriteName = "dot_2_show";
				}
			}
			else
			{
				if(numDot == 1)
				{
					sprite_.spriteName = "dot_1";
				}
				else if(numDot == 10)
				{
					sprite_.spriteName = "dot_3";
				}
				else
				{
					sprite_.spriteName = "dot_2";
				}
			}
		}

		if(lengthRunShowDot >= CacheGame.GetLength_GetGift())
		{
			// Writing back the cap drops any surplus beyond the gift length; ChangeLengthRun
			// compares against this stored total, so its count stops at the cap.
			CacheGame.SetTotalLength_Run(CacheGame.GetLength_GetGift());
			
			sGiftFullBar_Hide.SetActive(false);
			sGiftFullBar_Show.SetActive(true);
			col_btnGiftFullBar.enabled = true;

			// The touch hint appears only in the first tier.
			if(CacheGame.GetLength_OneDot() == 10)
			{
				sTouch_BtnGiftFullBar_Show.SetActive(true);
			}
		}
		else
		{
			sGiftFullBar_Hide.SetActive(true);

			sGiftFullBar_Show.SetActive(false);
			col_btnGiftFullBar.enabled = false;
		}
	}
		
	IEnumerator Start_ChangeLengthRun()
	{
		lengthRunLevel = (int)MainScene.Instance.transPlayerUser.localPosition.x;
		
		CacheGame.SetTotalLength_Run(CacheGame.GetTotalLength_Run() + lengthRunLevel);

		yield return new WaitForSeconds(0.8f);
		
		StartCoroutine("ChangeLengthRun");
	}
	
	IEnumerator ChangeLengthRun()
	{
		// Step size grows with this run's distance: a distance of 250 gives (int)(12.5 + 1) = 13
		// per 0.05 s tick.
		int numAdd = (int)((lengthRunLevel / 20f) + 1);

		while(true)
		{
			yield return new WaitForSeconds(0.05f);

			if(lengthRunShowDot < CacheGame.GetTotalLength_Run())
			{
				// This can overshoot the total by up to numAdd - 1; the next tick's else branch
				// snaps the value to the exact total and ends the loop.
				lengthRunShowDot = lengthRunShowDot + numAdd;
				
				ShowDot();
			}
			else
			{
				lengthRunShowDot = CacheGame.GetTotalLength_Run();
				ShowDot();
				
				break;
			}
		}
	}
	
	void Get_TypeGift_RanDom()
	{
		int numTypeGift;
		int numTypeItemAdd;
		// Tier index: 10 per dot gives 0, up to 50 per dot giving 4, so each reward list needs an
		// entry for each tier.
		int id = (CacheGame.GetLength_OneDot() / 10) - 1;

		lNumItemAdd.gameObject.SetActive(true);
		
		if(CacheGame.GetLength_OneDot() < 20)
		{
			// Random.Range(1, 2000) gives 1 to 1999, so this yields 1 (for 1 to 999) or 2. The
			// 4000 range used in later tiers yields 1 to 4, so first-tier gifts are only the first
			// two kinds.
			numTypeGift = (int)(Random.Range(1, 2000) / 1000f) + 1;
		}
		else
		{
			numTypeGift = (int)(Random.Range(1, 4000) / 1000f) + 1;
		}

		switch (numTypeGift)
		{
			case 1:
				sKiem.SetActive(true);

				numTypeItemAdd = numKiem_Get[id];

				// Bullets go both to the live player and to the stored shop count; case 2 goes
				// through MainScene only, and cases 3 and 4 go only to storage.
				MainScene.Instance.ChangeNumBulletPlayer(numTypeItemAdd);
				CacheGame.SetTotal_Dan_Shop(CacheGame.GetTotal_Dan_Shop() + numTypeItemAdd);
				
				lNumItemAdd.text = "+" + numTypeItemAdd;

				break;

			case 2:
				sXu.SetActive(true);

				numTypeItemAdd = numXu_Get[id];
				
				MainScene.Instance.ChangeCoin(numTypeItemAdd);
				
				lNumItemAdd.text = "+" + numTypeItemAdd;


				
				break;

			case 3:
				sAochoang.SetActive(true);

				numTypeItemAdd = numAoChoang_Get[id];

				CacheGame.SetTotal_AoChoang_Shop(CacheGame.GetTotal_AoChoang_Shop() + numTypeItemAdd);
				
				lNumItemAdd.text = "+" + numTypeItemAdd;

				break;

			case 4:
				sKhien.SetActive(true);

				numTypeItemAdd = numKhien_Get[id];
				CacheGame.SetTotal_Khien_Shop(CacheGame.GetTotal_Khien_Shop() + numTypeItemAdd);
				
				lNumItemAdd.text = "+" + numTypeItemAdd;

				break;
		}
		
		btnGetGift.SetActive(false);
		sTouch.SetActive(false);
	}
	
	IEnumerator Finish_GetGift()
	{
		yield return new WaitForSeconds(2.2f);
		panelGetGift.SetActive(false);
		ShowDot();
	}
}
