/*
 * Lowers an object until it lands. LaCo_MoveDown starts the MoveDown coroutine, and Update casts a
 * line under the object against layerGround. A hit sets triggerGround, which ends the coroutine.
 */
using UnityEngine;
using System.Collections;

public class CotCoControler : MonoBehaviour {

	private bool startMove;
	private bool triggerGround;

	public LayerMask layerGround;

	void Update () {
		if (startMove) {
			RaycastHit2D hitGround = Physics2D.Linecast(new Vector2(this.transform.position.x - 0.181f,this.transform.position.y - 0.26f),
				new Vector2(this.transform.position.x + 0.151f,this.transform.position.y - 0.26f), layerGround);
			if (hitGround) {
				triggerGround = true;
				startMove = false;
			} 
		}
	}

	public void LaCo_MoveDown(){
		startMove = true;
		StartCoroutine ("MoveDown");
	}

	IEnumerator MoveDown(){
		// Steps down 0.01 each time it resumes; a coroutine resumes at most once per frame, so the
		// speed follows the frame rate.
		float posAdd = 0.01f;
		while(true){
			yield return new WaitForSeconds(0.005f);
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - posAdd, 0);
			// triggerGround is never cleared, so a later call moves one step and stops.
			if (triggerGround) {
				break;
			}

		}
	}
}
