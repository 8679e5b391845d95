/*
 * Moves an enemy up and down between its starting height and 1.311 units above it, in a loop of
 * coroutines started by name: Enemy_MoveUp, a 2 s pause in Start_MoveDown, Enemy_MoveDown, a 2.68
 * s pause in Start_MoveUp, then again. Each frame, Update reads the run window and the camera
 * position from MainScene and sets isHoaRunning. That flag gates every movement step, so the enemy
 * freezes mid-move while it is outside the window. EnemyHoa_Die stops the loop by those same
 * names, plays the death animation, sinks the enemy back toward its start height and deactivates
 * it.
 */
using UnityEngine;
using System.Collections;

public class EnemyHoaController : MonoBehaviour
{
	public int numRandomRunMax = 16;
	public float numRandomRun;
        private float posDown;
        private float posUp;
        private Transform transformCache;
        private float postXCamera;
        private float anchorRunLeft;
        private float anchorRunRight;
        private bool isHoaRunning;
        private Vector3 scaleLeft = new Vector3(-1, 1, 1);
        private Vector3 scaleRight = Vector3.one;
        public bool isRunning;

	private tk2dSpriteAnimator _animator;
	private float posAddMove = 0.008f;

	void Start()
	{
                transformCache = gameObject.transform;

                posDown = transform.localPosition.y;
		posUp = posDown + 1.311f;

		// Random.Range with int bounds excludes the maximum, so with the default 16 this gives 0.1
		// to 1.5 in tenths. Only values 0.1 to 0.9 pass the check below, and while numRandomRun
		// stays at 1 or more, EnemyStartRun does nothing.
		numRandomRun = (Random.Range(1, numRandomRunMax) / 10f);

		if(numRandomRun < 1)
		{
			EnemyStartRun();
		}
	}

        void Update()
        {
                anchorRunLeft = MainScene.Instance.anchorEnemyRunLeft;
                anchorRunRight = MainScene.Instance.anchorEnemyRunRight;
                postXCamera = MainScene.Instance.cameraObj.localPosition.x;

                // The enemy counts as running only while strictly between the two anchors; at or
                // outside them the movement coroutines keep ticking without moving it.
                if (transformCache.localPosition.x > anchorRunLeft & transformCache.localPosition.x < anchorRunRight)
                {
                        isHoaRunning = true;

                        // Mirrors the sprite with a negative x scale when the camera is to its
                        // right.
                        if (postXCamera > transformCache.localPosition.x)
                        {
                                transformCache.localScale = scaleLeft;
                        }
                        else
                        {
                                transformCache.localScale = scaleRight;
                        }
                }
                else
                {
                        isHoaRunning = false;
                }
        }

	public void EnemyStartRun()
	{
		if(numRandomRun < 1)
		{
			StartCoroutine("Enemy_MoveUp");
		}
	}

	IEnumerator Start_MoveUp()
	{
                yield return new WaitForSeconds(2.68f);
		StartCoroutine("Enemy_MoveUp");
	}
	
	IEnumerator Enemy_MoveUp()
	{
		while(true)
		{	
			// WaitForSeconds resumes no sooner than the next frame, so this makes at most one
			// 0.008 step per frame; the 1.311 climb takes at least 164 steps.
			yield return new WaitForSeconds(0.010f);

                        if (isHoaRunning)
                        {
                                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + posAddMove, 0);

                                // Stops on reaching or passing posUp, so it can end up to one step
                                // above it; the break ends this loop after handing off, so only
                                // one movement stage runs at a time.
                                if(transform.localPosition.y >= posUp)
                                {
                                        StartCoroutine("Start_MoveDown");
                                        break;
                                }
                        }
		}
	}

	IEnumerator Start_MoveDown()
	{
                yield return new WaitForSeconds(2f);
		StartCoroutine("Enemy_MoveDown");
	}

	IEnumerator Enemy_MoveDown()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.010f);

                        if (isHoaRunning)
                        {
                                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - posAddMove, 0);

                                // Mirror of the rise: this hands off to the 2.68 s pause in
                                // Start_MoveUp and ends, which closes the loop.
                                if(transform.localPosition.y <= posDown)
                                {
                                        StartCoroutine("Start_MoveUp");
                                        break;
                                }
                        }
		}
	}

	public void EnemyHoa_Die()
	{
		// Coroutines started by string can be stopped by the same string; all four stages are
		// stopped because any one of them may be the live one.
		StopCoroutine("Start_MoveUp");
		StopCoroutine("Enemy_MoveUp");
		StopCoroutine("Start_MoveDown");
		StopCoroutine("Enemy_MoveDown");

		// Disabling the collider first takes the dying enemy out of further 2D physics contacts.
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<tk2dSpriteAnimator>().Play("hoa_die");

		// Both timers start together: sinking begins at 0.5 s and Start_Die deactivates the object
		// at 0.8 s, so the sink lasts at most about 0.3 s.
		StartCoroutine("Start_Down_Die");
		StartCoroutine("Start_Die");
	}

	IEnumerator Start_Die()
	{
		yield return new WaitForSeconds(0.8f);
		StopCoroutine("Start_Down_Die");
		StopCoroutine("Enemy_Down_Die");
		gameObject.SetActive(false);
	}

	IEnumerator Start_Down_Die()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("Enemy_Down_Die");
	}

	IEnumerator Enemy_Down_Die()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.01f);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - posAddMove, 0);
			if(transform.localPosition.y <= posDown)
			{
				// Sinking stops at posDown; Start_Die still deactivates the plant at 0.8 s.
				break;
			}
		}
	}
}
