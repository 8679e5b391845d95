using UnityEngine;

/// <summary>
/// Exit popup: shows a promoted game, quits on confirm and hides on cancel.
/// </summary>
public class popupExit : MonoBehaviour
{
	public CanvasNewGame canvasNewGame;

	public void ShowNewGame()
	{
		canvasNewGame.ShowGame();
	}

	public void Btn_Yes()
	{
		TCore.SoundManager.PlayClickButton();
		Application.Quit();
	}

	public void Btn_No()
	{
		TCore.SoundManager.PlayClickButton();
		gameObject.SetActive(false);
	}
}
