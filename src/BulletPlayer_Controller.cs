/*
 * Drives a pooled player projectile. Update moves it through a CharacterController2D with smoothed
 * horizontal speed, and FixedUpdate checks short line casts around it. A hit on an enemy kills
 * that enemy, a hit on a bulletDoiHuong layer plays a sound, and either hit returns the bullet to
 * the pool. If neither happens, DestroyBulletPlayerWhenOut despawns it after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using PathologicalGames;

public class BulletPlayer_Controller : MonoBehaviour 
{
	/// <summary>
	/// Set from outside; multiplied by runSpeed to give the target x speed.
	/// </summary>
	[HideInInspector]
	public float normalizedHorizontalSpeed;
	public float gravity = -36;
	public float runSpeed = 8.8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;

	private CharacterController2D _controller;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;

	List<string> listNameBrickTrigger = new List<string>(); //component ten gia trj bien tam de xac dinh xem co phai player nam luon tren trigger gach ko
	float postCamera_EnemyOutX;
	float postCamera_EnemyOutY;
	public bool isBulletGoLeft = true;

	public LayerMask bulletMask;
	public LayerMask bulletDoiHuong;

	int numTrigger;
	bool isDeleteBullet;
	Transform transform_Cache;

	void Awake(){
		
		// Read once in Awake, so MainScene.Instance and its camera transforms must exist when the
		// bullet is created.
		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;

		_controller = GetComponent<CharacterController2D>();

		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;

		transform_Cache = transform;
	}


	#region Event Listeners

	void onControllerCollider( RaycastHit2D hit )
	{
		if( hit.normal.y == 1f )
			return;
	}
	#endregion

	void onTriggerEnterEvent(Collider2D col){
	}

	void onTriggerExitEvent(Collider2D col){
		

	}

	void OnTriggerEnter2D(Collider2D col){
		

	}
		
	void Update(){
		ItemStartRun ();
	}
		
	void FixedUpdate()
	{
		#region Detect With Other Enemy
		// Two horizontal lines, 0.1426 above and below the centre and 0.302 wide, test for enemies
		// on bulletMask.
		for(int i = 0; i <= 1; i++){
			float distanceY;
			if (i == 0) {
				distanceY = -0.1426f;
			} else {
				distanceY = 0.1426f;
			}

			RaycastHit2D hitEnemyBullet = Physics2D.Linecast (new Vector2(this.transform.position.x - 0.151f, this.transform.position.y - distanceY),
				new Vector2(this.transform.position.x + 0.151f, this.transform.position.y - distanceY), bulletMask);
			if (hitEnemyBullet) {
				// Enemies hidden as ghosts are ignored, and the bullet flies on. continue skips
				// the HoaAnThit test for this line, since the tag cannot also match it.
				if (hitEnemyBullet.transform.gameObject.tag == "Enemy" || hitEnemyBullet.transform.gameObject.tag == "Enemy2" || hitEnemyBullet.transform.gameObject.tag == "Enemy2Die") {
					EnemyController enemyTrigger = hitEnemyBullet.transform.GetComponent<EnemyController> ();
					if (!enemyTrigger.isEnemyGhostHide) {
						enemyTrigger.EnemyDie_TriggerHead ();
						// Parked at its parent's origin before going back to the pool.
						transform.localPosition = Vector3.zero;
						PathologicalGames.PoolManager.Pools ["Pools"].Despawn (this.gameObject.transform);
					}
					continue;
				}
			}

			if (hitEnemyBullet && hitEnemyBullet.transform.gameObject.tag == "HoaAnThit") {
				TCore.SoundManager.EnemyFly_Die();
				hitEnemyBullet.transform.gameObject.GetComponent<EnemyHoaController> ().EnemyHoa_Die ();
				transform.localPosition = Vector3.zero;
				PathologicalGames.PoolManager.Pools["Pools"].Despawn(this.gameObject.transform);
			}
		}	
		#endregion
			
		#region Detect With Brick
		// Two lines, 0.038 above and below the centre and 0.362 wide, test bulletDoiHuong; any hit
		// ends the bullet.
		for(int i = 0; i <= 1; i++)
		{
			float distanceY;
			if (i == 0) {
				distanceY = 0.038f;
			} else {
				distanceY = -0.038f;
			}

			RaycastHit2D hitBrick = Physics2D.Linecast(new Vector2(this.transform.position.x + 0.181f,this.transform.position.y - distanceY), 
				new Vector2(this.transform.position.x - 0.181f,this.transform.position.y - distanceY), bulletDoiHuong);
			
			if(hitBrick){
				TCore.SoundManager.Bullet_Trigger_Brick ();
				transform.localPosition = Vector3.zero;
				PathologicalGames.PoolManager.Pools["Pools"].Despawn(this.transform);
			} 
		}
		#endregion
	}

	public void DestroyBulletPlayerWhenOut() {StartCoroutine ("DestroyWhenOut");}

	IEnumerator DestroyWhenOut(){
		yield return new WaitForSeconds(1.6f);
		// Clears the carried velocity so a reused bullet does not start with its old speed.
		_velocity = Vector3.zero;
		transform.localPosition = Vector3.zero;
		PathologicalGames.PoolManager.Pools["Pools"].Despawn(this.gameObject.transform);
	}

	/// <summary>
	/// Eases x toward normalizedHorizontalSpeed * runSpeed with Lerp, at rate 20 on the ground or 5
	/// in the air. At speed 1 and 0.02 s per frame from rest on the ground, t = 0.4 gives 3.52 in
	/// the first frame. Lerp clamps t to 1, so a long frame jumps straight to the target.
	/// </summary>
	void ItemStartRun(){

		// apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );

		if (_controller.isGrounded)
		{
		}

		// After the move, the controller's velocity is read back, so what the controller resolved
		// carries into the next frame's Lerp.
		_controller.move( _velocity * Time.deltaTime );

		// grab our current velocity to use as a base for all calculations
		_velocity = _controller.velocity;
	}
}
