/*
 * Drives a 2D platformer character. Each frame, Update reads the arrow keys or the on-screen
 * button flags kept in MainScene.Instance, eases horizontal speed, applies gravity and jump
 * impulses, and passes the result to CharacterController2D.move; it then clamps the player to the
 * left limit and pulls the camera along. FixedUpdate casts short vertical lines to stomp enemies,
 * take contact hits and bump bricks, while OnTriggerEnter2D handles pickups, hazards and the
 * level-end pole. Power state lives in the static GameContex flags isShield and isSupperMario,
 * which pick animation names and decide whether a hit is ignored, shrinks the player or kills.
 * Timers such as shot cooldown, short invulnerability, shield expiry and effect despawn are
 * coroutines started by name, so they can be stopped by name or through StopAllCoroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using UnityEngine.UI;
using UnityEngine.Events;
using Firebase.Analytics;


public class PlayerController : MonoBehaviour
{		
	#region variable
	/// <summary>
	/// Direction input for this frame: 0.66 for right, -0.66 for left, 0 when neither is held.
	/// Update multiplies it by runSpeed to get the target horizontal speed.
	/// </summary>
	[HideInInspector]
	private float normalizedHorizontalSpeed = 0;

	/// <summary>
	/// Destroyed when the player dies. Update and FixedUpdate read it only while playerDie is
	/// false.
	/// </summary>
	public CharacterController2D _controller;
	/// <summary>
	/// Clips are chosen by prefix. star_ is used when GameContex.isShield is set, otherwise
	/// player_supper_ when isSupperMario is set, otherwise player_mini_.
	/// </summary>
	public tk2dSpriteAnimator _animator;
	
	private RaycastHit2D _lastControllerColliderHit;
	/// <summary>
	/// Kept between frames. Update replaces it with _controller.velocity after each move, and the
	/// jump handlers and stomp code write its y directly.
	/// </summary>
	public Vector3 _velocity;

	/// <summary>
	/// Left x limit for the player, computed once in Start. Update clamps the player's local x to
	/// it.
	/// </summary>
	private float postLeftCamera_Cache;
	
	/// <summary>
	/// Must be negative, because every jump speed here is sqrt(k * jumpHeight * -gravity). With -5
	/// and jumpHeight 2, the ground jump gives sqrt(1.56 * 2 * 5) = sqrt(15.6) ≈ 3.95.
	/// </summary>
	public float gravity = -5;
	public float runSpeed = 6;
	/// <summary>
	/// Used as a per-second Lerp rate toward the target speed, so a larger value turns faster.
	/// inAirDamping replaces it while airborne.
	/// </summary>
	public float groundDamping = 2;
	public float inAirDamping = 5;
	/// <summary>
	/// The grow pickup and every shrink set this to 1.2, which gives a ground jump of sqrt(1.56 *
	/// 1.2 * 5) ≈ 3.06.
	/// </summary>
	public float jumpHeight = 2;
	private float postPlayer_DieY;
	
	// party class
	public bool baovePlayer;

	private Rigidbody2D rigidbody2Dins;
	private BoxCollider2D collider2D;
	
	private Transform transformGamObjCache;
	/// <summary>
	/// Once true, Update stops all movement and plays the death clip, and FixedUpdate skips the
	/// line casts. Fatal hits and the DestroyOut trigger set it.
	/// </summary>
	public bool playerDie; // player Die

	public GameObject bullet_Obj;
	// End

	// For bullet
	private float yLineCastChange;
	/// <summary>
	/// Shot cooldown gate. A shot clears it, and ReadyShootAgain restores it 0.268 s later.
	/// </summary>
	private bool readyShootAgain = true;
	/// <summary>
	/// True from a spawned shot until the shoot button is released. Update checks it after choosing
	/// run or idle, so the shoot clip overrides those.
	/// </summary>
	private bool isShoot;
	// End

	// For level 2x

	// kiem tra co phai khi nhan giu 2s x2
	private bool isPlayerJumpX2;
	/// <summary>
	/// Armed by a jump press made on the ground. It allows one held-press big jump, and that jump,
	/// the button release or a brick bump clears it.
	/// </summary>
	public  bool isOkPressX2;
	/// <summary>
	/// Counts onPressed calls since the last release. The held-press big jump fires on exactly the
	/// 12th call.
	/// </summary>
	private int timePressJump; 
	public GameObject matCongTrigger;
	/// <summary>
	/// While true, FixedUpdate skips Manager_LineCast entirely.
	/// </summary>
	private bool isTriggerMatCong;
	public GameObject shieldObj;
	/// <summary>
	/// A 0.268 s window after a grounded jump press. A second press inside it triggers the
	/// double-tap big jump.
	/// </summary>
	public  bool jumpX2ClickDup;
	/// <summary>
	/// The camera's starting x. The camera follows the player only while the player's x is at or
	/// past it.
	/// </summary>
	public  float posXcameraStart;
	/// <summary>
	/// xBonus, yBonus and yBonusTop hold the horizontal and vertical offsets of the current probe
	/// in the first Manager_LineCast loop.
	/// </summary>
	private float xBonus;
	private float yBonus;
	private float yBonusTop;
	/// <summary>
	/// posBefore is this step's y, and posAfter is the y saved at the end of the previous step.
	/// posBefore &lt; posAfter therefore means the player moved down since the last step.
	/// </summary>
	private float posBefore;
	private float posAfter;
	/// <summary>
	/// Stars collected in this run. On reaching the pole the count is compared with the stored best
	/// for the level.
	/// </summary>
	private int  numStarLevel; 
	/// <summary>
	/// While set, Update keeps the player at offsetThanhGo from thanhGoTrans whenever no on-screen
	/// direction button is held.
	/// </summary>
	public bool isTriggerThanhGo;
	public  float offsetThanhGo;
	public Transform thanhGoTrans;
	/// <summary>
	/// Set by the level-end pole. It suppresses hazard deaths, side-contact hits and run
	/// animations.
	/// </summary>
	private bool playerWin;
	// End
	#endregion
	#region Awake (assign defaults, acquire references)
	void Awake()
	{
		// Subscribes to the controller's events here, in Awake, so the handlers are attached
		// before any move call.
		playerWin = false;
		//  Detetect player
		_animator = GetComponent<tk2dSpriteAnimator>();
		// The CharacterController2D must sit on the same GameObject. If it is missing,
		// GetComponent gives null and the event subscriptions below throw.
		_controller = GetComponent<CharacterController2D>();
		
		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
	}
	#endregion
	#region Start (assign defaults, acquire references)
	void Start(){
		numStarLevel = 0;
		// Example: a left marker at local x -3.0 and a camera at x 0.5 give a limit of -2.302. The
		// value is not refreshed if the camera later moves.
		postLeftCamera_Cache = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x + 0.198f;
		posXcameraStart = MainScene.Instance.cameraObj.localPosition.x;
		
		// onDown and onUp set and clear the held-direction, jump and shoot flags. onPressed feeds
		// the held-jump counter.
		MainScene.Instance.btn_PlayerLeft.onDown.AddListener(Btn_PlayerLeftDown);
		MainScene.Instance.btn_PlayerRight.onDown.AddListener(Btn_PlayerRightDown);
		
		MainScene.Instance.btn_PlayerJump.onDown.AddListener(Btn_PlayerJumpDown);
		MainScene.Instance.btn_PlayerShoot.onDown.AddListener(Btn_PlayerShootDown);
		
		MainScene.Instance.btn_PlayerLeft.onUp.AddListener(Btn_PlayerLeftUp);
		MainScene.Instance.btn_PlayerRight.onUp.AddListener(Btn_PlayerRightUp);
		
		MainScene.Instance.btn_PlayerJump.onUp.AddListener(Btn_PlayerJumpUp);
		// Btn_PlayerJumpPress counts its own calls, so the held big jump depends on how many times
		// onPressed fires before onUp.
		MainScene.Instance.btn_PlayerJump.onPressed.AddListener(Btn_PlayerJumpPress);
		
		MainScene.Instance.btn_PlayerShoot.onUp.AddListener(Btn_PlayerShootUp);
		// End
		
		// Detect Player's Sprite
		rigidbody2Dins = GetComponent<Rigidbody2D>();
		collider2D     = GetComponent<BoxCollider2D>();
		// Cached in Start. OnTriggerEnter2D, Update and the line casts all read this cache.
		transformGamObjCache = transform;
		// End
	}
	#endregion
	#region Event Listeners

	#region Collision Controller
	/// <summary>
	/// Ignores hits whose normal is exactly straight up and does nothing with the others.
	/// </summary>
	void onControllerCollider( RaycastHit2D hit )
	{
		// bail out on plain old ground hits cause they arent very interesting
		if( hit.normal.y == 1f )
			return;
	}
	#endregion

	void onTriggerEnterEvent( Collider2D col )
	{
		
	}


	void onTriggerExitEvent( Collider2D col )
	{
		
	}
	#endregion


	#region FixUpdate
	/// <summary>
	/// Picks one branch by the tag of the entered trigger, and the first match wins. Pickups are
	/// hidden or despawned so they cannot fire a second time.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
	
	
		// Grow pickup. It sets isSupperMario, lifts the body 0.06 and sets jumpHeight to 1.2, then
		// shows a pooled effect at the player for 1.6 s.
		if(col.tag=="AoChoang"){
			
			// Sound upItem
			TCore.SoundManager.ToSupper(); 
			
			GameContex.isSupperMario = true;
			transformGamObjCache.localPosition = new Vector3(transformGamObjCache.localPosition.x,transformGamObjCache.localPosition.y + 0.06f,0);
			_animator.Play("player_supper_jump");
			
			jumpHeight = 1.2f;
			col.gameObject.SetActive(false);


			// Effect Up Item
			Transform effectIdle = PathologicalGames.PoolManager.Pools["Pools"].Spawn("effect_An_Item",Vector3.zero,Quaternion.identity);
			effectIdle.localPosition = this.transformGamObjCache.localPosition;
			StartCoroutine("Despawn_EffectAnItem",effectIdle);
		}else if(col.tag=="Hoa"){

			// Sound Up Bullet
			TCore.SoundManager.Sound_An_Bullet();

			// Effect
			MainScene.Instance.numBulletTweenScale.enabled = true;
			MainScene.Instance.ChangeNumBulletPlayer(1);
			col.gameObject.SetActive(false);

			Transform effectIdle = PathologicalGames.PoolManager.Pools["Pools"].Spawn("effect_An_Bullet",Vector3.zero,Quaternion.identity);
			// The effect position adds the pickup's own local position to its parent's. This
			// assumes the pickup sits one level under a parent, and a null parent would throw
			// here.
			effectIdle.localPosition = col.transform.localPosition + col.transform.parent.localPosition;
			StartCoroutine("Despawn_EffectAnItem",effectIdle);
			// End Effect
		}else if(col.tag=="Hoa_Up"){ // Trigger Up Bullet
			// Sound
			TCore.SoundManager.Sound_An_Bullet();

			// Main Scene
			MainScene.Instance.numBulletTweenScale.enabled = true;
			MainScene.Instance.ChangeNumBulletPlayer(1);
			// End

			// Effect
			PathologicalGames.PoolManager.Pools["Pools"].Despawn(col.transform);
			Transform effectIdle = PathologicalGames.PoolManager.Pools["Pools"].Spawn("effect_An_Bullet",Vector3.zero,Quaternion.identity);
			effectIdle.localPosition = col.transform.localPosition + col.transform.parent.localPosition;
			StartCoroutine("Despawn_EffectAnItem",effectIdle);
		}else if(col.CompareTag("Coin")){
			// Coin
			MainScene.Instance.numCoinTweenScale.enabled = true;
			MainScene.Instance.ChangeCoin(1);
			col.gameObject.SetActive(false);

			// Effect
			Transform effectIdle = PathologicalGames.PoolManager.Pools["Pools"].Spawn("effect_An_Coin",Vector3.zero,Quaternion.identity);
			effectIdle.localPosition = col.transform.localPosition + col.transform.parent.localPosition;
			StartCoroutine("Despawn_EffectAnCoin",effectIdle);
		}else if(col.tag=="Khien"){ // Up Shield

			// Sound Up Item
			TCore.SoundManager.Trigger_Item();

			// Shield pickup. It lifts the body 0.05 and switches to the star clips until
			// RemoveShieldStar runs.
			GameContex.isShield = true;
			_animator.Play("star_jump");
			col.gameObject.SetActive(false);
			transformGamObjCache.localPosition = new Vector3(transformGamObjCache.localPosition.x,transformGamObjCache.localPosition.y + 0.05f,0);
			// The star animation ends after 12 s, but isShield stays true for 0.5 s more
			// (ShieldStar_ToFalse). A new shield restarts both timers.
			StopCoroutine("RemoveShieldStar");
			StopCoroutine("ShieldStar_ToFalse");
			StartCoroutine("RemoveShieldStar");

			// Effect Up Item
			Transform effectIdle = PathologicalGames.PoolManager.Pools["Pools"].Spawn("effect_An_Item",Vector3.zero,Quaternion.identity);
			effectIdle.localPosition = this.transformGamObjCache.localPosition;
			StartCoroutine("Despawn_EffectAnItem",effectIdle);
		}else if(col.CompareTag("Gift_Coin")){ // An qua dong xu
			// A coin gift adds 60 coins at once, against 1 coin for a single Coin.
			MainScene.Instance.ChangeCoin(60);
			col.gameObject.SetActive(false);
			
			MainScene.Instance.numCoinTweenScale.enabled = true;

			// Effect
			Transform effectIdle = PathologicalGames.PoolManager.Pools["Pools"].Spawn("effect_An_Item",Vector3.zero,Quaternion.identity);
			effectIdle.localPosition = col.transform.localPosition + col.transform.parent.localPosition;
			StartCoroutine("Despawn_EffectAnCoin",effectIdle);
		}else if(col.CompareTag("Gift_Dan")){ // An qua dang dan
			
			// Sound Up Bullet
			TCore.SoundManager.Sound_An_Bullet();

			MainScene.Instance.numBulletTweenScale.enabled = true;
			// A bullet gift adds 3 bullets, against 1 from a Hoa pickup.
			MainScene.Instance.ChangeNumBulletPlayer(3);
			col.gameObject.SetActive(false);

			// Effect
			Transform effectIdle = PathologicalGames.PoolManager.Pools["Pools"].Spawn("effect_An_Bullet",Vector3.zero,Quaternion.identity);
			effectIdle.localPosition = col.transform.localPosition + col.transform.parent.localPosition;
			StartCoroutine("Despawn_EffectAnCoin",effectIdle);
		}else if(col.tag=="Star"){
			// Counted here and saved only if the pole is reached.
			numStarLevel++;

			MainScene.Instance.ChangeStarInMain();
			col.gameObject.SetActive(false);
			Transform effectIdle = PathologicalGames.PoolManager.Pools["Pools"].Spawn("effect_An_Item",Vector3.zero,Quaternion.identity);
			effectIdle.localPosition = col.transform.localPosition + col.transform.parent.localPosition;
			StartCoroutine("Despawn_EffectAnItem",effectIdle);
		}else if(col.tag=="CotCo"){
			// Sound-ends
			TCore.SoundManager.KeoCo();

			// Set first so that later hazard triggers and side contacts are ignored during the win
			// sequence.
			playerWin = true;
			// The pole is found by name from the current level number. If no object has that name,
			// Find returns null and the next line throws.
			GameObject cotCoChild = GameObject.Find("LaCoLevel" + GameContex.curLevel);
			cotCoChild.GetComponent<CotCoControler>().LaCo_MoveDown();
			StartCoroutine("PlayerWin");
			if(GameContex.isShield){
				_animator.Play("star_idle");
			}else if(GameContex.isSupperMario){
				_animator.Play("player_supper_idle");
			}else{
				_animator.Play("player_mini_idle");
			}


			// Show This is last level
			GameContex.nextLevel = GameContex.curLevel + 1;
			// Unlocks the next level only when this is the highest unlocked level and below 16.
			// Example: curLevel 5 with max 5 raises max to 6, while replaying level 3 with max 5
			// leaves it unchanged.
			if(CacheGame.GetMaxLevel() <= GameContex.curLevel &&  GameContex.curLevel < 16){
				CacheGame.SetMaxLevel(CacheGame.GetMaxLevel() + 1);
			}
			// End Show

			// Luu lai So Sao Da Kiem Dc O Level Roi
			if(numStarLevel > CacheGame.GetStar_InLevel(GameContex.curLevel)){
				CacheGame.SetTotalStarLevel(CacheGame.GetTotalStarLevel() + (numStarLevel - CacheGame.GetStar_InLevel(GameContex.curLevel)));
				CacheGame.SetStar_InLevel(GameContex.curLevel,numStarLevel);
				Firebase.Analytics.FirebaseAnalytics.LogEvent("User_Get_Star_" + CacheGame.GetTotalStarLevel());
			}
			// End

		}else if(col.tag == "HoaAnThit" || col.tag == "BulletEnemy" || col.tag=="BulletEnemy_Fire"){
				
				if(!playerWin){
						
						if(col.tag=="BulletEnemy"){
								FirebaseAnalytics.LogEvent("Player_Die_Trigger_BulletEnemy_Lv_" + GameContex.curLevel,"Pos_" + (int)transformGamObjCache.localPosition.x,1d);
								// Enemy bullets go back to the pool on contact, even when the
								// player is protected or shielded.
								PathologicalGames.PoolManager.Pools["Pools"].Despawn(col.gameObject.transform);
						}
						if(col.tag=="BulletEnemy_Fire"){
								FirebaseAnalytics.LogEvent("Player_Die_Trigger_BulletEnemy_Lv_" + GameContex.curLevel,"Pos_" + (int)transformGamObjCache.localPosition.x,1d);
						}

						// During the short post-shrink protection the hit has no effect beyond the
						// logging above.
						if(!baovePlayer){
							
							// A shield kills a HoaAnThit and ignores bullets without losing the
							// shield.
							if(GameContex.isShield){
								if(col.tag=="HoaAnThit"){
									TCore.SoundManager.EnemyFly_Die();
									col.gameObject.GetComponent<EnemyHoaController>().EnemyHoa_Die();
								}
							}else if(GameContex.isSupperMario){
								_animator.Play("player_mini_idle");
								GameContex.isSupperMario = false;
								transformGamObjCache.localPosition = new Vector3(transformGamObjCache.localPosition.x,transformGamObjCache.localPosition.y + 0.05f,0);
								TCore.SoundManager.ToSmall();
								jumpHeight = 1.2f;
								baovePlayer = true;
								shieldObj.SetActive(true);
								StartCoroutine("Finish_BaoVe");
							}else{
								// Death. Disabling the collider stops further triggers. The
								// controller is then destroyed and the Rigidbody2D turned dynamic,
								// so the body is thrown up and right with a spin by physics.
								collider2D.enabled = false;
								GetComponent<tk2dSprite>().SortingOrder = 18;
								TCore.SoundManager.PlayerDie();
								/// Log Event 
								if(!playerDie){
									FirebaseAnalytics.LogEvent("Lose_PlayerDie_Level_" + GameContex.curLevel,"Main_Scene",1d);
								}
								
								// End Log
								playerDie = true;

								Destroy(_controller);
								rigidbody2Dins.isKinematic = false;
								rigidbody2Dins.gravityScale = 1f;

								// Right
								rigidbody2Dins.AddForce(new Vector2(5f, 6f));
								rigidbody2Dins.velocity = new Vector2(1f, 3f);
								rigidbody2Dins.AddTorque(-26f);
							}
						}
						
				}
				
		}else if(col.tag=="DestroyOut"){
				// Marks the player dead without the physics toss. Update then runs the death clip
				// and the lose popup.
				TCore.SoundManager.PlayerDie();
				playerDie = true;
				FirebaseAnalytics.LogEvent("Player_Die_OutMap_Pos_Lv_" + GameContex.curLevel,"Pos_" + (int)transformGamObjCache.localPosition.x,1d);
			
		}else if(col.CompareTag("Bay")){
				if(!baovePlayer){
						// Logged before the shield check, so shielded trap contacts are logged
						// too, although the shield blocks them completely.
						FirebaseAnalytics.LogEvent("Player_Die_Trigger_Trap_Pos_Lv_" + GameContex.curLevel,"Pos_" + (int)transformGamObjCache.localPosition.x,1d);
						if(!GameContex.isShield ){
								if(GameContex.isSupperMario){
									_animator.Play("player_mini_idle");
									GameContex.isSupperMario = false;
									transformGamObjCache.localPosition = new Vector3(transformGamObjCache.localPosition.x,transformGamObjCache.localPosition.y + 0.05f,0);
									TCore.SoundManager.ToSmall();
									jumpHeight = 1.2f;
									baovePlayer = true;
									shieldObj.SetActive(true);
									StartCoroutine("Finish_BaoVe");
								}else{
								collider2D.enabled = false;
								GetComponent<tk2dSprite>().SortingOrder = 18;
								TCore.SoundManager.PlayerDie();
								/// Log Event 
								if(!playerDie){
									FirebaseAnalytics.LogEvent("Lose_PlayerDie_Level_" + GameContex.curLevel,"Main_Scene",1d);
								}
								
								// End Log
								playerDie = true;

								Destroy(_controller);
								rigidbody2Dins.isKinematic = false;
								rigidbody2Dins.gravityScale = 1f;

								// Right
								rigidbody2Dins.AddForce(new Vector2(5f, 6f));
								rigidbody2Dins.velocity = new Vector2(1f, 3f);
								rigidbody2Dins.AddTorque(-26f);
							}
						}
				}
		}
	}

	/// <summary>
	/// Ends the post-shrink protection after 1 s and hides its visual.
	/// </summary>
	private IEnumerator Finish_BaoVe(){
		yield return new WaitForSeconds(1f);
		shieldObj.SetActive(false);
		baovePlayer = false;
	}

	/// <summary>
	/// Item and bullet effects stay 1.6 s and coin effects 1 s, as set by the two coroutines.
	/// </summary>
	private IEnumerator Despawn_EffectAnItem(Transform objDespawn){
			yield return new WaitForSeconds(1.6f);
			PathologicalGames.PoolManager.Pools["Pools"].Despawn(objDespawn);
	}

	private IEnumerator Despawn_EffectAnCoin(Transform objDespawn){
			yield return new WaitForSeconds(1f);
			PathologicalGames.PoolManager.Pools["Pools"].Despawn(objDespawn);
	}
	#endregion

	#region Update (logic)
	/// <summary>
	/// Each frame follows a fixed order: clear y on the ground, read direction, pick animations,
	/// jump, ease x, add gravity, move, clamp and follow with the camera, reread velocity, then
	/// apply the thanhGo offset.
	/// </summary>
	void Update(){

					if(!playerDie){
							// grab our current _velocity to use as a base for all calculations
							if( _controller.isGrounded )
									_velocity.y = 0;


							// Right is checked first, so holding both directions moves right.
							if( Input.GetKey( KeyCode.RightArrow ) || MainScene.Instance.isPlayerRight){

									normalizedHorizontalSpeed = 0.66f;

									// Flip to Right When Collision X = 0
									if(transformGamObjCache.localScale.x < 0f){
										// Facing is the sign of scale x. Shooting and the stomp
										// kill direction read this sign.
										transformGamObjCache.localScale = new Vector3(-transformGamObjCache.localScale.x,transformGamObjCache.localScale.y,transformGamObjCache.localScale.z );
									}
									// End

									if(_controller.isGrounded && !playerWin){
										if(GameContex.isShield){
											_animator.Play("star_run");
										}else if(GameContex.isSupperMario){
											_animator.Play("player_supper_run");
										}else{
											_animator.Play("player_mini_run");
										}
									}
									
									
							}else if( Input.GetKey( KeyCode.LeftArrow )|| MainScene.Instance.isPlayerLeft ){
									normalizedHorizontalSpeed = -0.66f;
									if(transformGamObjCache.localScale.x > 0f){
										transformGamObjCache.localScale = new Vector3(-transformGamObjCache.localScale.x,transformGamObjCache.localScale.y,transformGamObjCache.localScale.z );
									}
									if(_controller.isGrounded && !playerWin){
										if(GameContex.isShield){
											_animator.Play("star_run");
										}else if(GameContex.isSupperMario){
											_animator.Play("player_supper_run");
										}else{
											_animator.Play("player_mini_run");
										}
									}
							}else{
									// On the ground, stopping is instant because x velocity is
									// zeroed. In the air, x keeps easing toward 0.
									normalizedHorizontalSpeed = 0;
									if(_controller.isGrounded){
											_velocity.x = 0;
											if(GameContex.isShield){
												_animator.Play("star_idle");
											}else if(GameContex.isSupperMario){
												_animator.Play("player_supper_idle");
											}else{
												_animator.Play("player_mini_idle");
											}
									}
									
							}


							// Idle Shoot
							if(isShoot){
								if(GameContex.isShield){
									_animator.Play("star_shoot");
								}else if(GameContex.isSupperMario){
									_animator.Play("player_supper_shoot");
								}else{
									_animator.Play("player_mini_shoot");
								}
							}
							
							// End Idle Shoot

							// We can only jump whilst grounded
							if( _controller.isGrounded && Input.GetKeyDown( KeyCode.UpArrow ) || _controller.isGrounded && MainScene.Instance.isPlayerJump ){
									// Player Jump Anim
									_velocity.y = Mathf.Sqrt( 1.56f * jumpHeight * -gravity );
									if(GameContex.isShield){
										_animator.Play("star_jump");
									}else if(GameContex.isSupperMario){
										_animator.Play("player_supper_jump");
									}else{
										_animator.Play("player_mini_jump");
									}
									MainScene.Instance.isPlayerJump = false;
									
							}
							// Example at 60 fps on the ground: t = 0.0167 * 2 ≈ 0.033 and the
							// target is 0.66 * 6 = 3.96, so x goes from 0 to about 0.13 on the
							// first frame.
							float smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
							_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );

							// apply gravity before moving
							_velocity.y += gravity * 0.56f * Time.deltaTime;

							// if holding down bump up our movement amount and turn off one way platform detection for a frame.
							// this lets us jump down through one way platforms
							if( _controller.isGrounded && Input.GetKey( KeyCode.DownArrow ) ){
									// On the ground y is 0 plus one gravity step, so tripling it
									// gives a small downward push while one-way platforms are
									// ignored for this frame.
									_velocity.y *= 3f;
									_controller.ignoreOneWayPlatformsThisFrame = true;
							}


							// move takes a displacement, so velocity is scaled by deltaTime here.
							_controller.move( _velocity * Time.deltaTime );

							
							// Cam theo nhan vat
							if(transformGamObjCache.localPosition.x < postLeftCamera_Cache){
								transformGamObjCache.localPosition = new Vector3(postLeftCamera_Cache,transformGamObjCache.localPosition.y,0);
							}
							// Follow Cam
							if(transformGamObjCache.localPosition.x >= posXcameraStart){
								MainScene.Instance.cameraObj.localPosition = new Vector3(transformGamObjCache.localPosition.x,MainScene.Instance.cameraObj.localPosition.y,-10);
							}
							// End
							
							if(transformGamObjCache.localPosition.x < postLeftCamera_Cache){
								transformGamObjCache.localPosition = new Vector3(postLeftCamera_Cache,transformGamObjCache.localPosition.y,0);
							}

							
							
							// grab our current _velocity to use as a base for all calculations
							_velocity = _controller.velocity;




							// Trigger Man thanh go
							if(isTriggerThanhGo){
									// Only the on-screen flags are checked here, not the keyboard.
									// While a button is held the offset is recorded, and when it
									// is released the player is pinned at that offset.
									if(!MainScene.Instance.isPlayerLeft && !MainScene.Instance.isPlayerRight){
											transformGamObjCache.localPosition = new Vector3(thanhGoTrans.localPosition.x + offsetThanhGo,transformGamObjCache.localPosition.y,0);
									}else{
											offsetThanhGo = transformGamObjCache.localPosition.x - thanhGoTrans.localPosition.x;
									}
							}
							// End Trigger Man thanh go
					}else{
						// Player die
						_animator.Play("player_mini_die");
						// Started again on every frame after death. The first one to finish its
						// wait stops the others through StopAllCoroutines.
						StartCoroutine("PlayerDie");
					}
			
	}


		
	#endregion

	void FixedUpdate(){
		// Lazer colider Bottom
		if(!playerDie && !isTriggerMatCong){
			// Physics checks run here, in the fixed step, so posBefore and posAfter compare
			// fixed-step positions.
			Manager_LineCast();
		}
	}

	/// <summary>
	/// First loop: eight downward probes against layerEnemy at x - xBonus. Probes 0 to 2 span from
	/// 0.21 above the pivot to 0.58 below it, and probes -5 to -1 span from 0.51 to about 0.6 below
	/// the feet. Second loop: three short upward probes for bricks.
	/// </summary>
	private void Manager_LineCast(){
			posBefore = transformGamObjCache.localPosition.y;
			for(int i=-5;i<3;i++){
					yBonusTop = 0.21f;
					if(i==0){
							xBonus = 0f;
							yBonus = 0.58f;
					}else if(i==1){
							xBonus = -0.151f;
							yBonus = 0.58f;
					}else if(i==2){
							xBonus = 0.151f;
							yBonus = 0.58f;
					}else if(i==-1){
							xBonus = -0.228f;
							yBonus = 0.6f;
							yBonusTop = -0.51f;
					}else if(i==-2){
							xBonus = 0.228f;
							yBonus = 0.6f;
							yBonusTop = -0.51f;
					
					}else if(i==-3){ // Phia duoi Right
							xBonus = 0.18f;
							yBonus = 0.61f;
							yBonusTop = -0.51f;
					}else if(i==-4){ // Phia duoi Left
							xBonus = -0.18f;
							yBonus = 0.61f;
							yBonusTop = -0.51f;
					}else if(i==-5){
							xBonus = 0.001f;
							yBonus = 0.61f;
							yBonusTop = -0.51f;
					}
					RaycastHit2D[] hitLazer = Physics2D.LinecastAll(new Vector2(transformGamObjCache.position.x - xBonus,transformGamObjCache.position.y + yBonusTop),new Vector2(transformGamObjCache.position.x - xBonus,transformGamObjCache.position.y - yBonus),MainScene.Instance.layerEnemy);
					foreach(RaycastHit2D hit in hitLazer){
							if(hit && hit.collider != null){
									// A stomp needs a head_enemy hit while airborne and moving
									// down. The bounce is sqrt(0.51 * jumpHeight * 5): with
									// jumpHeight 2 that is sqrt(5.1) ≈ 2.26.
									if(hit.collider.transform.gameObject.tag=="head_enemy" && !_controller.isGrounded && posBefore < posAfter){
											EnemyController enemyController = hit.collider.transform.parent.GetComponent<EnemyController>();
											// Player keep player think enemy
											if(!enemyController.enemyDie && !enemyController.isEnemyGhostHide){
												if(!GameContex.isShield){
														// Player jump when head enemy
														_velocity.y = Mathf.Sqrt( 0.51f * jumpHeight * -gravity );
														_controller.move( _velocity * Time.deltaTime );
														if(!playerDie){
															// check Ability With Boss
															if(transformGamObjCache.localScale.x < 0f){
																enemyController.EnemyDie(true);
															}else{
																enemyController.EnemyDie(false);
															}
														}	
										

												}else if(GameContex.isShield){
													enemyController.EnemyDie_TriggerHead();
												}
												
												// break leaves only this probe's hit list. The
												// remaining probes of the outer loop still run.
												break;
											}
									} else if(hit.collider.transform.gameObject.tag=="Enemy2Die" && hit.collider.transform.GetComponent<EnemyController>().enemyDie){
											EnemyController enemyController = hit.collider.transform.GetComponent<EnemyController>();
												if(!GameContex.isShield && !baovePlayer){
														// Player jump when head enemy
														_velocity.y = Mathf.Sqrt( 0.51f * jumpHeight * -gravity );
														_controller.move( _velocity * Time.deltaTime );

														
														if(!playerDie){
															if(transformGamObjCache.localScale.x < 0f){
																enemyController.EnemyDie(true);
															}else{
																enemyController.EnemyDie(false);
															}
														}	
														
												}else if(GameContex.isShield){
													enemyController.EnemyDie_TriggerHead();
												}
												
												break;
									}else if(hit.collider.transform.gameObject.tag=="Enemy" || hit.collider.transform.gameObject.tag=="Enemy2"){

											// Side contact is checked only on the body-spanning
											// probes 0 to 2, with the player below enemy y + 0.398
											// and not moving up.
											if(i >= 0){
												if(transformGamObjCache.localPosition.y < hit.collider.transform.localPosition.y + 0.398f && posBefore >= posAfter && !playerWin){
													EnemyController enemyController = hit.collider.transform.GetComponent<EnemyController>();
													if(!enemyController.isEnemyGhostHide){
														if(GameContex.isShield){
															enemyController.EnemyDie_TriggerHead();
														}
														if(!baovePlayer && !enemyController.enemyDie){
															// A big player shrinks and gets 1 s of protection,
															// as with the trigger hits.
															if(GameContex.isSupperMario){
																_animator.Play("player_mini_idle");
																TCore.SoundManager.ToSmall();
																GameContex.isSupperMario = false;
																jumpHeight = 1.2f;
																baovePlayer = true;
																shieldObj.SetActive(true);
																StartCoroutine("Finish_BaoVe");
															}else if(!enemyController.enemyDie){
															
																collider2D.enabled = false;
																// This death uses sorting order 16, while trigger
																// deaths use 18.
																GetComponent<tk2dSprite>().SortingOrder = 16;
																TCore.SoundManager.PlayerDie();
																/// Log Event 
																if(!playerDie){
																	FirebaseAnalytics.LogEvent("Lose_PlayerDie_Level_" + GameContex.curLevel,"Main_Scene",1d);
																	FirebaseAnalytics.LogEvent("Player_TriggerEnemy_Pos_Lv_" + GameContex.curLevel,"Pos_" + (int)transformGamObjCache.localPosition.x,1d);
																}
																// End Log
																playerDie = true;

																Destroy(_controller);
																rigidbody2Dins.isKinematic = false;
																rigidbody2Dins.gravityScale = 1f;

																// Right
																rigidbody2Dins.AddForce(new Vector2(5f, 6f));
																rigidbody2Dins.velocity = new Vector2(1f, 3f);
																rigidbody2Dins.AddTorque(-26f);
															}
														}
													}
													break;
												}
											}
									}
							}
					}
			}

			// Saves this step's y so the next step can tell falling from rising.
			posAfter = posBefore;

			// Linecast Block
			for(int i=-1; i<2;i++){

					float yBonusLinecast;
					if(i==-1){
						yBonusLinecast = 0.531f;
					}else{
						yBonusLinecast = 0.516f;
					}
					
					float bonusBlock;
					if(i==-1){
						bonusBlock = 0f;
					}else if(i==0){
						bonusBlock = 0.158f;
					}else{
						bonusBlock = -0.158f;
					}
						

					RaycastHit2D hit = Physics2D.Linecast(new Vector3(transformGamObjCache.position.x + bonusBlock,transformGamObjCache.position.y + yBonusLinecast),new Vector3(transformGamObjCache.position.x + bonusBlock,transformGamObjCache.position.y + 0.338f),MainScene.Instance.mask_HeadTrigger);
						if(hit.collider!=null && hit.collider.transform.gameObject.tag=="Brick"){
							// Touching a brick from below cancels any armed big jump, both held
							// and double-tap.
							isOkPressX2 = false;
							jumpX2ClickDup = false;
							// The gate is shared through MainScene and closed for 0.38 s, so the
							// three probes of one step, and the next few steps, bump a brick only
							// once.
							if(MainScene.Instance.readyHead){
									// Dom Block
									_velocity.x = 0;
									Brick_Item_Controller brickController = hit.collider.transform.gameObject.GetComponent<Brick_Item_Controller>();
									brickController.TriggerHead();

									// Check Enemy Ghost Apporch
									if(!brickController.het_item && brickController.enemyOnBrick!=null){
											if(!brickController.enemyOnBrick.GetComponent<EnemyController>().enemyDieTriggerHead){ // if Not die
													brickController.enemyOnBrick.GetComponent<EnemyController>().EnemyDie_TriggerHead();
											}
									}
									// End Check Enemy Apporch

									MainScene.Instance.readyHead = false;
									StartCoroutine("ReadyHead");
							}
						}
			}
	}



	IEnumerator ReadyHead(){
			yield return new WaitForSeconds(0.38f);
			MainScene.Instance.readyHead = true;
	}
	/// <summary>
	/// The star clip lasts 12 s. The idle clip chosen here then replaces it according to
	/// isSupperMario.
	/// </summary>
	IEnumerator RemoveShieldStar(){
			yield return new WaitForSeconds(12);
			StartCoroutine("ShieldStar_ToFalse");

			if(GameContex.isSupperMario){
				_animator.Play("player_supper_idle");
			}else{
				_animator.Play("player_mini_idle");
			}
	}

	IEnumerator ShieldStar_ToFalse(){
			yield return new WaitForSeconds(0.5f);
			GameContex.isShield = false;
	}




	#region Btn Bottom Control
			
			/// <summary>
			/// Presses are ignored while isStopClick is set. Releases always clear the flag, so a
			/// button cannot stay held after the win locks input.
			/// </summary>
			public void Btn_PlayerLeftDown(){
				if(!MainScene.Instance.isStopClick){
					MainScene.Instance.isPlayerLeft = true;
				}
			}

			public void Btn_PlayerLeftUp(){
					MainScene.Instance.isPlayerLeft = false;
			}

			public void Btn_PlayerRightDown(){
				if(!MainScene.Instance.isStopClick){
					MainScene.Instance.isPlayerRight = true;
				}
			}

			public void Btn_PlayerRightUp(){
				MainScene.Instance.isPlayerRight = false;
			}

			/// <summary>
			/// The double-tap check runs before re-arming. Example: a second tap within 0.268 s
			/// sets y to sqrt(1.68 * 5) ≈ 2.90 minus one gravity step, regardless of jumpHeight.
			/// </summary>
			public void Btn_PlayerJumpDown(){
					if(!MainScene.Instance.isStopClick){
					
							if(jumpX2ClickDup){
									
								_velocity.y = Mathf.Sqrt( 1.68f * -gravity );
								_velocity.y += gravity * 0.56f * Time.deltaTime;
			
							
								
								isPlayerJumpX2 = true;
								isOkPressX2 = false;

								// Sound
								TCore.SoundManager.BigJump();
								// Set LaItem
								jumpX2ClickDup = false;
							}

							if(_controller.isGrounded){
								isOkPressX2 = true;
								jumpX2ClickDup = true; // 2 sao Jump Up
								StartCoroutine("ReadyJumpX2Again");

								// SOund Spring Jump
								TCore.SoundManager.Jump();
							}

							// Set on every accepted press, grounded or not. Update consumes it on
							// landing.
							MainScene.Instance.isPlayerJump = true;
					}
			}
		
			IEnumerator ReadyJumpX2Again(){
						yield return new WaitForSeconds(0.268f);
						jumpX2ClickDup = false;
			}

			// This Btn PlayerJump Up
			public void Btn_PlayerJumpPress(){
				// The counter grows even while isStopClick is set. At exactly 12 it gives y =
				// sqrt(1.66 * 5) ≈ 2.88, and isPlayerJumpX2 blocks a repeat until release.
				timePressJump++;
				if(!MainScene.Instance.isStopClick){
						if(timePressJump == 12){
						
							if(!isPlayerJumpX2 && isOkPressX2){
									_velocity.y = Mathf.Sqrt( 1.66f * -gravity );
									_velocity.y += gravity * 0.56f * Time.deltaTime;
								
									
									isPlayerJumpX2 = true;
									isOkPressX2 = false;

									// Sound
									TCore.SoundManager.BigJump();
							}
						}
				}
			}

			public void Btn_PlayerJumpUp(){
						// Start Reset
						isOkPressX2 = false;
						MainScene.Instance.isPlayerJump = false;
						isPlayerJumpX2 = false;
						
						timePressJump = 0;
						// End Reset
			}
		
			/// <summary>
			/// The bullet is placed 0.2 ahead of and 0.26 below the pivot, with a speed of -0.51 or
			/// 0.51 by facing. The 0.268 s cooldown is restored by ReadyShootAgain.
			/// </summary>
			public void Btn_PlayerShootDown(){

				if(!MainScene.Instance.isStopClick && readyShootAgain){
						
						Transform bullet = PathologicalGames.PoolManager.Pools["Pools"].Spawn("Bullet_Player",Vector3.zero,Quaternion.identity);
						bullet.GetComponent<BulletPlayer_Controller>().DestroyBulletPlayerWhenOut();

						// Sound
						TCore.SoundManager.PlayerShoot();

						isShoot = true;
						if(transformGamObjCache.localScale.x < 0f){
							// Left
							bullet.GetComponent<BulletPlayer_Controller>().normalizedHorizontalSpeed = -0.51f;
							bullet.localPosition = new Vector3(transformGamObjCache.localPosition.x - 0.2f, transformGamObjCache.localPosition.y - 0.26f,0);
							
						}else{
							// Right
							bullet.GetComponent<BulletPlayer_Controller>().normalizedHorizontalSpeed = 0.51f;
							bullet.localPosition = new Vector3(transformGamObjCache.localPosition.x + 0.2f, transformGamObjCache.localPosition.y - 0.26f,0);
							
						}
						readyShootAgain = false;
						StartCoroutine("ReadyShootAgain");
				}
			}

			public void Btn_PlayerShootUp(){
						// The bullet count drops on release, not when the shot spawns, and only
						// when the press spawned one.
						if(isShoot){
							MainScene.Instance.ChangeNumBulletPlayer(-1);
						}
						isShoot = false;
			}

			IEnumerator ReadyShootAgain(){
					yield return new WaitForSeconds(0.268f);
					readyShootAgain = true;
			}

			IEnumerator PlayerDie(){
					// If input is already locked, for example after the win, this ends without
					// waiting or showing the lose popup.
					if(!MainScene.Instance.isStopClick){
						yield return new WaitForSeconds(1.6f);
						StopAllCoroutines();
						MainScene.Instance.popupLose.SetActive(true);
					}
			}

			IEnumerator PlayerWin(){
					// Locks input, shows the win effect and hides the movement buttons before the
					// 1.8 s wait that leads to the win popup.
					MainScene.Instance.isStopClick = true;
					MainScene.Instance.effectWinObj.SetActive(true);
					MainScene.Instance.moveButton_Parent.SetActive(false);
					if(GameContex.isShield){
							_animator.Play("star_idle");
					}else if(GameContex.isSupperMario){
						_animator.Play("player_supper_idle");
					}else{
						_animator.Play("player_mini_idle");
					}

					yield return new WaitForSeconds(1.8f);
					if(GameContex.isShield){
							_animator.Play("star_idle");
					}else if(GameContex.isSupperMario){
						_animator.Play("player_supper_idle");
					}else{
						_animator.Play("player_mini_idle");
					}
					MainScene.Instance.popupWin.SetActive(true);
			}
			
	#endregion
}
