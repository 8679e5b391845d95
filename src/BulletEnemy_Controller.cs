/*
 * Moves an enemy projectile taken from the pool and returns it there. isBulletGoLeft mirrors the
 * direction. The normal and Bullet_Fire_Samac types slide at a fixed speed, while
 * Bullet_NguoiTuyet follows an arc under a random gravity. FixedUpdate despawns the bullet when it
 * touches the deleteBullet layers and resets its per-type state for reuse. The public timed
 * methods despawn it after a delay instead.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class BulletEnemy_Controller : MonoBehaviour {

	public TypeBulletEnemy typeBulletEnemy;
	private Transform transform_Cache;
	private float pos_BulletEnemyOutX;
	public LayerMask deleteBullet;
	public float posXmaxSamac;
	// Bullet Fire sama 
	public tk2dSpriteAnimator animator_BulletFire;
	public bool isBulletGoLeft = true;
	// Bullet flyFire
	private Vector3 speedBulletNguoiTuyet;
	private float gravity;
	private int randomGravity;

	void Awake () 
	{
		transform_Cache = this.gameObject.transform;
	}



	void Start () {
		speedBulletNguoiTuyet = new Vector3(-2.8f, 3.0f, 0f);
		// Integer Random.Range excludes 88, so gravity lies between -5.1 and -8.7; a roll of 60
		// gives -6.0.
		randomGravity = Random.Range(51, 88);
		gravity = -randomGravity /10.0f;
	}
		
	void Update () {
		
		if (isBulletGoLeft) {
			if (typeBulletEnemy == TypeBulletEnemy.normal) {
				// Translate moves along the bullet's own local axes.
				transform_Cache.Translate ((Vector3.left) * 1.551f * Time.deltaTime);
			} else if (typeBulletEnemy == TypeBulletEnemy.Bullet_NguoiTuyet) {
				// Position is moved first and gravity applied after, so the arc rises until the y
				// speed turns negative.
				transform.position += new Vector3(speedBulletNguoiTuyet.x, speedBulletNguoiTuyet.y, 0) * Time.deltaTime;
				speedBulletNguoiTuyet.y += (gravity * Time.deltaTime);
			} else if (typeBulletEnemy == TypeBulletEnemy.Bullet_Fire_Samac) {
				transform_Cache.Translate ((Vector3.left) * 0.83f * Time.deltaTime);
			}
		} else {
			if (typeBulletEnemy == TypeBulletEnemy.normal) {
				transform_Cache.Translate ((Vector3.right) * 1.56f * Time.deltaTime);
			} else if (typeBulletEnemy == TypeBulletEnemy.Bullet_NguoiTuyet) {
				// x is negated to mirror the arc to the right.
				transform.position += new Vector3(-speedBulletNguoiTuyet.x, speedBulletNguoiTuyet.y, 0) * Time.deltaTime;
				speedBulletNguoiTuyet.y += (gravity * Time.deltaTime);
			} else if (typeBulletEnemy == TypeBulletEnemy.Bullet_Fire_Samac) {
				transform_Cache.Translate ((Vector3.right) * 0.83f * Time.deltaTime);
			}
		}
	}


	void FixedUpdate () {
		// Diagonal line from the lower-left to the upper-right corner of a 0.302 by 0.2 box around
		// the bullet.
		RaycastHit2D hitDeleteBullet = Physics2D.Linecast(new Vector2(this.transform.position.x - 0.151f,this.transform.position.y -0.1f),
			                                                new Vector2(this.transform.position.x + 0.151f,this.transform.position.y + 0.1f), deleteBullet);
		if (hitDeleteBullet) {
			PoolManager.Pools["Pools"].Despawn(this.gameObject.transform);

			// Start runs once per object, so a pooled bullet that comes back keeps these fields.
			// The reset gives it a fresh upward speed of 3 and a gravity from the narrower -4.5 to
			// -6.7 range.
			if (typeBulletEnemy == TypeBulletEnemy.Bullet_NguoiTuyet) {
				speedBulletNguoiTuyet.y = 3.0f;
				randomGravity = Random.Range(45, 68);
				gravity = -randomGravity /10.0f;
			} else if (typeBulletEnemy == TypeBulletEnemy.Bullet_Fire_Samac) {
				animator_BulletFire.StopAndResetFrame ();
			}
		}
	}

	public void DestroyBulletEnemyWhenOut() {StartCoroutine ("DestroyWhenOut");}

	IEnumerator DestroyWhenOut(){
		yield return new WaitForSeconds(3.1f);
		PathologicalGames.PoolManager.Pools["Pools"].Despawn(this.gameObject.transform);
	}

	/// <summary>
	/// Plays the fire animation, keeps the collider on for 1.61 s, then despawns the bullet at 1.8
	/// s. The collider is enabled here each time because the previous run turned it off.
	/// </summary>
	public void DestroyBulletEnemyFire_WhenOut() {
		animator_BulletFire.Play ();
		this.GetComponent<BoxCollider2D> ().enabled = true;
		StartCoroutine ("EnemyFireDisableBox_WhenOut");
		StartCoroutine ("EnemyFireDestroyWhenOut");
	}

	IEnumerator EnemyFireDestroyWhenOut(){
		yield return new WaitForSeconds(1.8f);
		animator_BulletFire.StopAndResetFrame ();
		PathologicalGames.PoolManager.Pools["Pools"].Despawn(this.gameObject.transform);
	}

	IEnumerator EnemyFireDisableBox_WhenOut(){
		yield return new WaitForSeconds(1.61f);
		this.GetComponent<BoxCollider2D> ().enabled = false;
	}
}
