/*
 * Starts the home music, sets the stored max level to 1 on first launch, and toggles the exit
 * popup with the Escape key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeScene : MonoBehaviour
{
	public GameObject popupExit;

	bool readyClickBack;
	private static HomeScene _instance;
	/// <summary>
	/// The instance is found with FindObjectOfType on first use and then cached, so it resolves
	/// only once a HomeScene exists in the loaded scene.
	/// </summary>
	public static HomeScene Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<HomeScene>();
			}

			return _instance;
		}
	}

	void Start()
	{
		readyClickBack = true;

		TCore.SoundManager.PlayHomeBG();

		if(!PlayerPrefs.HasKey("MaxLevelGame"))
		{
			CacheGame.SetMaxLevel(1);
		}
	}

	void Update()
	{
		// GetKey is true on every frame the key is held, so readyClickBack blocks repeats for 0.38
		// s; a held key toggles the popup again at each interval.
		if (Input.GetKey (KeyCode.Escape) && readyClickBack) {
			readyClickBack = false;
			StartCoroutine("ReadyClickBack");

			TCore.SoundManager.Pause();
			TCore.SoundManager.PlayClickButton();

			
			if (popupExit.activeInHierarchy) {
				popupExit.SetActive (false);
			} else if (!popupExit.activeInHierarchy) {
				popupExit.SetActive (true);
				this.popupExit.GetComponent<popupExit> ().ShowNewGame ();

			}
		}
	}

	IEnumerator ReadyClickBack()
	{
		yield return new WaitForSeconds(0.38f);
		readyClickBack = true;
	}


	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
	}
}
