/*
 * Handles the home screen buttons: each plays the click sound, Play and Rate also log an analytics
 * event, Play loads the level-select scene, Rate opens the store page and Quit opens the exit
 * popup.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class HomeButton : MonoBehaviour
{
	public void ButtonPlay()
	{
		TCore.SoundManager.PlayClickButton();
		Firebase.Analytics.FirebaseAnalytics.LogEvent ("Click_Play_Button", "Home_Scene", 1.0);

		Application.LoadLevel("SelectLevel");
	}

	public void ButtonRate()
	{
		Application.OpenURL("market://details?id=com.example.platformer");

		TCore.SoundManager.PlayClickButton();
		Firebase.Analytics.FirebaseAnalytics.LogEvent ("Click_Rate_Button", "Home_Scene", 1.0);
	}

	public void ButtonQuit()
	{
		TCore.SoundManager.PlayClickButton();
		HomeScene.Instance.popupExit.SetActive(true);
		HomeScene.Instance.popupExit.GetComponent<popupExit>().ShowNewGame();
	}
}
