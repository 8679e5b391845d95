using UnityEngine;

public class SelectLevelButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns to the home scene.
	/// </summary>
	public void Btn_Back()
	{
        TCore.SoundManager.PlayClickButton();
        Application.LoadLevel("Home");
	}

    public void Btn_Shop()
    {
        TCore.SoundManager.PlayClickButton();
        SelectLevelScene.Instance.ShowShop();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Click_Btn_Shop");
    }

    /// <summary>
    /// Closes the popup shown when a locked final level is tapped.
    /// </summary>
    public void Btn_ClosePopupFinish()     //tat popup tho dau bang
    {
        TCore.SoundManager.PlayClickButton();
        SelectLevelScene.Instance.popupGetStars.SetActive(false);
    }
}
