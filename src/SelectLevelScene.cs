using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level select scene: the level items, the select popup, the get-stars popup and the shop.
/// </summary>
public class SelectLevelScene : MonoBehaviour
{
	public GameObject popupSelectLevel;
	public GameObject popupGetStars;
	public GameObject popupShop;
	public List<LevelItemObj> list_LevelItem;

	private static SelectLevelScene _instance;
	/// <summary>
	/// Lazily found in the scene and cached; returns null if there is no SelectLevelScene.
	/// </summary>
	public static SelectLevelScene Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<SelectLevelScene>();
			}

			return _instance;
		}
	}

	void Start()
	{
		Time.timeScale = 1f;

		for(int i = 0; i < list_LevelItem.Count; i++)
		{
			list_LevelItem[i].SetLevel(i + 1);
		}

		// Next and Restart on the main scene's popups land the player on the select popup of the
		// level to play.
		if(GameContex.isClickBtnFromMain)
		{
			GameContex.isClickBtnFromMain = false;
			popupSelectLevel.SetActive(true);
			popupSelectLevel.GetComponent<PopupSelect>().Set_ShowPopup();
		}
	}

	public void ShowShop()
	{
		popupShop.SetActive(true);
		popupShop.GetComponent<PopupShopGame>().SetShow();
	}
}
