/*
 * Makes a level brick react when it is hit from below. TriggerHead picks a reaction from
 * typeBrickCoin and the GameContex.isSupperMario flag. It may spawn a coin or power-up above the
 * brick, then plays the BrickMove bounce. It then either swaps to the used-up sprite and locks the
 * brick, or shatters it through DeleteBrick. Start works out the spawn column and bounce heights
 * once, and the spawners and DeleteBrick reuse them. het_item is the lock: once LockBrick sets it,
 * TriggerHead does nothing.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class Brick_Item_Controller : MonoBehaviour 
{
	public TypeBrickCoin typeBrickCoin;
	public ColorBroken colorBroken;
	// Gift Brick
	public int number_BrickGift;
	/// <summary>
	/// Read only for gift_brick: its local position offsets this brick's coordinates in Start, and
	/// its giftShow string picks the reward.
	/// </summary>
	public Gift_Manager gift_ManagerScript;

	//double coin
	public int numCoinInBrick;

	/// <summary>
	/// Rest height that BrickMove returns to; for gift bricks it includes the Gift_Manager's local
	/// y.
	/// </summary>
	private float posY_BrickStart;
	/// <summary>
	/// Peak of the bounce, 0.12 above the rest height, and also the height where every spawned item
	/// and fragment appears.
	/// </summary>
	private float posY_BrickMax;
	/// <summary>
	/// X where items appear: the brick's local x plus its parent's local x, or plus the
	/// Gift_Manager's local x for gift bricks.
	/// </summary>
	private float posX_InstanceItem;

	private Transform trans_Brick_Cache;

	//Item Appear
	public GameObject nam_PhongtoObj;
	public GameObject sao_Obj;
	public GameObject hoa_Obj, coin_gift_Obj, hoa_gift_Obj;
	/// <summary>
	/// Sprite name shown once the brick has given its last item.
	/// </summary>
	public string brick_hoicham_zero;
	//lock brick
	public bool het_item;
	public bool het_readyKid;

	public GameObject enemyOnBrick;

	/// <summary>
	/// Fragment just spawned inside the DeleteBrick loop.
	/// </summary>
	private Transform brickBrokenIns;

	/// <summary>
	/// Clears the lock and caches the transform before any Start runs, so Start and TriggerHead can
	/// rely on trans_Brick_Cache.
	/// </summary>
	void Awake(){
		het_item = false;
		trans_Brick_Cache = this.gameObject.transform;

	}

	void Start () 
	{
		if (typeBrickCoin == TypeBrickCoin.gift_brick) {
			// Example: a gift brick at local y 0.5 under a Gift_Manager at local y 2 gets a start
			// of 2.5 and a peak of 2.62.
			posY_BrickStart = trans_Brick_Cache.localPosition.y + gift_ManagerScript.gameObject.transform.localPosition.y;
			posX_InstanceItem = trans_Brick_Cache.localPosition.x + gift_ManagerScript.gameObject.transform.localPosition.x;
		} else {
			posY_BrickStart = trans_Brick_Cache.localPosition.y;
			posX_InstanceItem = trans_Brick_Cache.localPosition.x + trans_Brick_Cache.parent.transform.localPosition.x;
		}
		posY_BrickMax = posY_BrickStart + 0.12f;
	}


	/// <summary>
	/// Entry point for a hit from below. Each branch plays a sound, may spawn something, and starts
	/// BrickMove. The used-up sprite plus LockBrick mark the brick as spent, while DeleteBrick
	/// removes it.
	/// </summary>
	public void TriggerHead(){
		if (het_item == false) {
			if (typeBrickCoin == TypeBrickCoin.normal) {
				if (GameContex.isSupperMario) {
					// With isSupperMario set, the coin count decides: remaining coins pay out one
					// per hit, and an empty normal brick is broken instead.
					if (numCoinInBrick > 0) {

						TCore.SoundManager.Coin ();
						InstanceCoin ();
						StartCoroutine ("BrickMove");
						// The check runs before the decrement, so the hit that takes the last coin
						// swaps the sprite and locks. With 2 coins, the first hit leaves 1, and
						// the second shows brick_hoicham_zero and locks.
						if (numCoinInBrick == 1) {
							this.gameObject.GetComponent<tk2dSprite> ().SetSprite (brick_hoicham_zero);
							StartCoroutine ("LockBrick");
						}
						numCoinInBrick -= 1;
					} else {
						TCore.SoundManager.Brick_Break ();
						StartCoroutine ("BrickMove");
						StartCoroutine ("DeleteBrick");
					}
				} else {
					// Without the isSupperMario flag a normal brick only bounces, with a dull
					// sound, and stays usable.
					TCore.SoundManager.Not_Trigger_Brick ();
					StartCoroutine ("BrickMove");
				}

			}else if (typeBrickCoin == TypeBrickCoin.brick_hoicham_coin) {
				// Unlike a normal brick, this type pays a coin whatever GameContex.isSupperMario
				// is.
				InstanceCoin ();
				StartCoroutine("BrickMove");
				TCore.SoundManager.Coin ();
				if (numCoinInBrick == 1) {
					this.gameObject.GetComponent<tk2dSprite> ().SetSprite (brick_hoicham_zero);
					StartCoroutine ("LockBrick");
				}
				numCoinInBrick -= 1;
			}else if (typeBrickCoin == TypeBrickCoin.brick_nam) {
				TCore.SoundManager.ItemShow ();
				// The same brick gives Instance_Hoa's item when isSupperMario is set and the
				// nam_PhongtoObj item otherwise; both cases lock afterwards.
				if (GameContex.isSupperMario) {
					Instance_Hoa ();
					StartCoroutine ("BrickMove");
					this.gameObject.GetComponent<tk2dSprite> ().SetSprite (brick_hoicham_zero);

				} else {
					Instance_Nam_Phongto ();
					StartCoroutine ("BrickMove");
					this.gameObject.GetComponent<tk2dSprite> ().SetSprite (brick_hoicham_zero);

				}
				StartCoroutine ("LockBrick");
			} else if (typeBrickCoin == TypeBrickCoin.brick_hoa) {
				TCore.SoundManager.ItemShow ();
				Instance_Hoa ();
				StartCoroutine ("BrickMove");
				this.gameObject.GetComponent<tk2dSprite> ().SetSprite (brick_hoicham_zero);
				StartCoroutine ("LockBrick");
			} else if (typeBrickCoin == TypeBrickCoin.brick_coin_hoa) {
				// Gives its item only when isSupperMario is set; otherwise it bounces and stays
				// unlocked, so it can be hit again later.
				if (GameContex.isSupperMario) {
					TCore.SoundManager.ItemShow ();
					Instance_Hoa ();
					StartCoroutine ("BrickMove");
					this.gameObject.GetComponent<tk2dSprite> ().SetSprite (brick_hoicham_zero);
					StartCoroutine ("LockBrick");
				} else {
					TCore.SoundManager.Not_Trigger_Brick ();
					StartCoroutine ("BrickMove");
				}
			} else if (typeBrickCoin == TypeBrickCoin.brick_sao) {
				TCore.SoundManager.ItemShow ();
				Instance_Sao ();
				StartCoroutine ("BrickMove");
				this.gameObject.GetComponent<tk2dSprite> ().SetSprite (brick_hoicham_zero);
				StartCoroutine ("LockBrick");
			}else if (typeBrickCoin == TypeBrickCoin.gift_brick) {
				// Tells the Gift_Manager which gift brick fired before giftShow is read.
				gift_ManagerScript.numberBrickTrigger = number_BrickGift;
				// giftShow picks one of four rewards, and each of them breaks the brick. Any other
				// value spawns nothing, but the box is still hidden below.
				if (gift_ManagerScript.giftShow == "giap") {
					TCore.SoundManager.ItemShow();
					Instance_Nam_Phongto();
					StartCoroutine("BrickMove");
					StartCoroutine("DeleteBrick");
				}else if (gift_ManagerScript.giftShow == "khien") {
					TCore.SoundManager.ItemShow();
					Instance_Sao();
					StartCoroutine("BrickMove");
					StartCoroutine("DeleteBrick");
				}else if (gift_ManagerScript.giftShow == "dan") {
					TCore.SoundManager.ItemShow();
					Instance_Hoa_Gift();
					StartCoroutine("BrickMove");
					StartCoroutine("DeleteBrick");
				}else if (gift_ManagerScript.giftShow == "coin") {
					TCore.SoundManager.ItemShow();
					Instance_Coin_Gift();
					StartCoroutine("BrickMove");
					StartCoroutine("DeleteBrick");
				}
				gift_ManagerScript.Hide_Box_Gift();
			}
		}
	}
		

	/// <summary>
	/// Sets the lock 0.18 s after the hit rather than at once.
	/// </summary>
	IEnumerator LockBrick(){
		yield return new WaitForSeconds(0.18f);
		het_item = true;
	}

	/// <summary>
	/// Bounces the brick: every 0.01 s it rises 0.02 until it reaches posY_BrickMax, then falls
	/// 0.036 per step until it is at or below posY_BrickStart, where it snaps back and ends. With
	/// rest 0 and peak 0.12 it takes six steps up to 0.12, then goes 0.084, 0.048, 0.012, -0.024,
	/// and is snapped to 0.
	/// </summary>
	IEnumerator BrickMove(){
		float posAdd = 0.02f;
		while(true){
			yield return new WaitForSeconds(0.01f);
			// z is forced to 0 on every step.
			trans_Brick_Cache.localPosition = new Vector3(trans_Brick_Cache.localPosition.x, trans_Brick_Cache.localPosition.y + posAdd, 0);
			if (trans_Brick_Cache.localPosition.y >= posY_BrickMax) {
				posAdd = -0.036f;
			}

			// The posAdd < 0 test keeps the loop from ending on its first step, when the brick
			// still sits at rest height.
			if (trans_Brick_Cache.localPosition.y <= posY_BrickStart && posAdd < 0) {
				trans_Brick_Cache.localPosition = new Vector3(trans_Brick_Cache.localPosition.x, posY_BrickStart, 0);
				break;
			}

		}
	}
		
	/// <summary>
	/// Takes a rising coin from the pool and gives it a top height 1.6 above the brick. It then
	/// places the coin at the bounce peak, enables the coin counter's scale tween and adds one
	/// coin.
	/// </summary>
	void InstanceCoin()
	{
		Transform coin_Up_Ins = PoolManager.Pools ["Pools"].Spawn ("Item_Coin_Up", Vector3.zero, Quaternion.identity);
		Text_CoinIsn_Controller textCoin = coin_Up_Ins.GetComponent<Text_CoinIsn_Controller> ();
		textCoin.posY_CoinMax = this.transform.localPosition.y + 1.6f;
		textCoin.CoinInsStartMove ();
		coin_Up_Ins.localPosition = new Vector3 (posX_InstanceItem, posY_BrickMax, 0);
		MainScene.Instance.numCoinTweenScale.enabled = true;
		MainScene.Instance.ChangeCoin (1);
	}

	void Instance_Nam_Phongto()
	{
		// Instantiated fresh instead of pooled. localPosition is set while the object has no
		// parent, so it acts as a world position, and assigning parent afterwards keeps that world
		// position.
		GameObject nam = Instantiate(nam_PhongtoObj, Vector3.zero, Quaternion.identity) as GameObject;
		Transform nam_Ins = nam.transform;
		nam_Ins.localPosition = new Vector3(posX_InstanceItem, posY_BrickMax, 0);
		nam_Ins.parent = MainScene.Instance.Ins_Obj_Parent.transform;
		// Gift rewards pass 0.26 to StartMoveUp, brick rewards pass 0.51.
		if (typeBrickCoin == TypeBrickCoin.gift_brick) {
			nam.GetComponent<ItemIns_Controller> ().StartMoveUp (0.26f);
		} else {
			nam.GetComponent<ItemIns_Controller> ().StartMoveUp (0.51f);
		}
	}

	void Instance_Hoa()
	{
		// Pooled, unlike the other items, and not reparented.
		Transform Dan_Ins = PoolManager.Pools["Pools"].Spawn("item_Dan_Up", Vector3.zero, Quaternion.identity);
		Dan_Ins.localPosition = new Vector3(posX_InstanceItem, posY_BrickMax, 0);
		Dan_Ins.GetComponent<ItemIns_Controller> ().StartMoveUp (0.51f);
	}

	void Instance_Sao()
	{
		GameObject sao = Instantiate(sao_Obj, Vector3.zero, Quaternion.identity) as GameObject;
		Transform sao_Ins = sao.transform;
		sao_Ins.localPosition = new Vector3(posX_InstanceItem, posY_BrickMax, 0);
		sao_Ins.parent = MainScene.Instance.Ins_Obj_Parent.transform;
		if (typeBrickCoin == TypeBrickCoin.gift_brick) {
			sao.GetComponent<ItemIns_Controller> ().StartMoveUp (0.26f);
		} else {
			sao.GetComponent<ItemIns_Controller> ().StartMoveUp (0.51f);
		}
	}

	/// <summary>
	/// Gift-only rewards, so StartMoveUp always gets 0.26.
	/// </summary>
	void Instance_Hoa_Gift(){
		GameObject hoa_gift = Instantiate(hoa_gift_Obj, Vector3.zero, Quaternion.identity) as GameObject;
		Transform hoagift_Ins = hoa_gift.transform;
		hoagift_Ins.localPosition = new Vector3(posX_InstanceItem, posY_BrickMax, 0);
		hoagift_Ins.parent = MainScene.Instance.Ins_Obj_Parent.transform;
		hoa_gift.GetComponent<ItemIns_Controller> ().StartMoveUp (0.26f);
	}

	void Instance_Coin_Gift(){
		GameObject coin_gift = Instantiate(coin_gift_Obj, Vector3.zero, Quaternion.identity) as GameObject;
		Transform coingift_Ins = coin_gift.transform;
		coingift_Ins.localPosition = new Vector3(posX_InstanceItem, posY_BrickMax, 0);
		coingift_Ins.parent = MainScene.Instance.Ins_Obj_Parent.transform;
		coin_gift.GetComponent<ItemIns_Controller> ().StartMoveUp (0.26f);
	}

	/// <summary>
	/// Breaks the brick after 0.038 s. It spawns five fragments (i runs 1 to 5) of the prefab
	/// matching colorBroken at the bounce peak. Each fragment is thrown with a force, a random
	/// velocity and a spin, then handed to MainScene to be despawned.
	/// </summary>
	IEnumerator DeleteBrick()
	{
		yield return new WaitForSeconds(0.038f);
		//out ngoi gach ra
		for (int i = 1; i < 6; i++) {
			if (colorBroken == ColorBroken.yelow) {
				brickBrokenIns = PoolManager.Pools ["Pools"].Spawn ("broken_bricks_yelow", Vector3.zero, Quaternion.identity);
			} else if (colorBroken == ColorBroken.blue) {
				brickBrokenIns = PoolManager.Pools ["Pools"].Spawn ("broken_bricks_blue", Vector3.zero, Quaternion.identity);
			} else if (colorBroken == ColorBroken.gray) {
				brickBrokenIns = PoolManager.Pools ["Pools"].Spawn ("broken_bricks_gray", Vector3.zero, Quaternion.identity);
			} else if (colorBroken == ColorBroken.violet) {
				brickBrokenIns = PoolManager.Pools ["Pools"].Spawn ("broken_bricks_violet", Vector3.zero, Quaternion.identity);
			} else if (colorBroken == ColorBroken.gift) {
				brickBrokenIns = PoolManager.Pools ["Pools"].Spawn ("broken_gift", Vector3.zero, Quaternion.identity);
			}
			brickBrokenIns.localPosition = new Vector3(posX_InstanceItem, posY_BrickMax, 0);
			brickBrokenIns.GetComponent<Rigidbody2D>().AddForce(new Vector2(2f, 5f));
			// Integer Random.Range excludes its upper bound, so x is -1 or 0 and y is 2, 3 or 4.
			brickBrokenIns.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1, 1), Random.Range(2, 5));
			brickBrokenIns.GetComponent<Rigidbody2D>().AddTorque(28);
			MainScene.Instance.StartDespawnBrokenIns(brickBrokenIns);

		}

		//disable dat gach
		StopAllCoroutines();
		// The StopAllCoroutines just before ends any BrickMove still bouncing; the brick is then
		// deactivated, not destroyed.
		this.gameObject.SetActive(false);

	}
}
