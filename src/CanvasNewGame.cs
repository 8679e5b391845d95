/*
 * Shows one promoted game on a canvas: ShowGame fetches its data from the XPromotionManager
 * singleton, and OpenLink opens that game's market link.
 */
using UnityEngine;
using DorleNoGame.Tools;
using UnityEngine.UI;

public class CanvasNewGame : MonoBehaviour
{
	public Text txtTitle;
	public Image imgIcon;
	XPDataInfo dataInfo;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OpenLink()
	{
		// Does nothing until ShowGame has loaded data that has a link.
		if(dataInfo != null && dataInfo.marketLink != null)
			Application.OpenURL(dataInfo.marketLink);
		
	}
	public void ShowGame()
	{
		dataInfo = PersistentSingleton<XPromotionManager>.Instance.GetGameDataToShow ();
		if (dataInfo != null) {
			if (dataInfo.iconTexure != null) {

				// The sprite spans the whole texture, with a centred pivot at 100 pixels per unit.
				Rect r1 = new Rect (0f, 0f, dataInfo.iconTexure.width, dataInfo.iconTexure.height);
				imgIcon.sprite = Sprite.Create (dataInfo.iconTexure, r1, Vector2.one * 0.5f, 100f);
			}
			// Titles of 16 characters or more are cut to their first 16.
			if (dataInfo.title.Length >= 16) {
				txtTitle.text = dataInfo.title.Substring (0, 16);
			}else
			txtTitle.text = dataInfo.title;
		}
	}
}
