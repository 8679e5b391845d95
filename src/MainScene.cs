using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The gameplay scene: the HUD, the popups, the level maps and the state that the player, the
/// enemies and the bricks share.
/// </summary>
public class MainScene : MonoBehaviour
{
	public Transform cameraObj;
	public Transform postLeftCamera;
	public GameObject Ins_Obj_Parent;
	public GameObject moveButton_Parent;
	public GameObject popupGiftBar;
	public GameObject popupWin;
	public GameObject popupPause;
	public GameObject popupLose;
	public GameObject effectWinObj;

	public HoldButton btn_PlayerLeft;
	public HoldButton btn_PlayerRight;
	public HoldButton btn_PlayerJump;
	public HoldButton btn_PlayerShoot;

	public TweenScale numCoinTweenScale;
	public TweenScale numBulletTweenScale;
	public UILabel lNumCoin;
	public UILabel lNumBullet;
	public UILabel lNumAoChoang;
	public UILabel lNumKhien;
	public UILabel lNumStar;

	public LayerMask layerEnemy;
	public LayerMask mask_HeadTrigger;
	// Enemies act only between the camera's x less and plus this distance.
	public float distanceEnemyRun;
	public List<GameObject> list_Map;

	[HideInInspector]
	public Transform transPlayerUser;
	public bool isStopClick;
	public bool isPlayerLeft;
	public bool isPlayerRight;
	public bool isPlayerJump;
	public bool readyHead = true;
	public int numStarInMain;
	public float anchorEnemyRunLeft;
	public float anchorEnemyRunRight;

	private static MainScene _instance;
	/// <summary>
	/// Lazily found in the scene and cached; returns null if there is no MainScene.
	/// </summary>
	public static MainScene Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<MainScene>();
			}

			return _instance;
		}
	}

	void Start()
	{
		Time.timeScale = 1f;

		// Maps are indexed from level 1, as the player and gift box lists are.
		for(int i = 0; i < list_Map.Count; i++)
		{
			list_Map[i].SetActive(i == GameContex.curLevel - 1);
		}

		GameContex.numBullet = CacheGame.GetNum_Dan_Select();
		ChangeNumBulletPlayer(0);
		ChangeCoin(0);
		lNumAoChoang.text = string.Empty + CacheGame.GetNum_AoChoang_Select();
		lNumKhien.text = string.Empty + CacheGame.GetNum_Khien_Select();
		lNumStar.text = string.Empty + numStarInMain;
	}

	void Update()
	{
		anchorEnemyRunLeft = cameraObj.localPosition.x - distanceEnemyRun;
		anchorEnemyRunRight = cameraObj.localPosition.x + distanceEnemyRun;
	}

	public void ChangeCoin(int numCoin)
	{
		CacheGame.SetTotalCoinGame(CacheGame.GetTotalCoinGame() + numCoin);
		lNumCoin.text = string.Empty + CacheGame.GetTotalCoinGame();
	}

	/// <summary>
	/// The shoot button shows only while there is a bullet, since shooting does not check the count.
	/// </summary>
	public void ChangeNumBulletPlayer(int numBullet)
	{
		GameContex.numBullet += numBullet;
		lNumBullet.text = string.Empty + GameContex.numBullet;
		btn_PlayerShoot.gameObject.SetActive(GameContex.numBullet > 0);
	}

	public void ChangeStarInMain()
	{
		numStarInMain++;
		lNumStar.text = string.Empty + numStarInMain;
	}

	public void StartDespawnBrokenIns(Transform brokenIns)
	{
		StartCoroutine("DespawnBrokenIns", brokenIns);
	}

	IEnumerator DespawnBrokenIns(Transform brokenIns)
	{
		yield return new WaitForSeconds(1f);
		PathologicalGames.PoolManager.Pools["Pools"].Despawn(brokenIns);
	}
}
