/*
 * Raises an item to add_Idle above the height it had when StartMoveUp was called, 0.006 per tick,
 * and stops on reaching or passing that target.
 */
using UnityEngine;
using System.Collections;

public class ItemIns_Controller : MonoBehaviour
{
	float posY_Idle;

	void Start()
	{
	}
	
	public void StartMoveUp(float add_Idle)
	{
		posY_Idle = transform.localPosition.y + add_Idle;
		StartCoroutine("Item_MoveUp");
	}

	IEnumerator Item_MoveUp()
	{
		float posAdd = 0.006f;

		while(true)
		{
			yield return new WaitForSeconds(0.0068f);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + posAdd, 0);

			if(transform.localPosition.y >= posY_Idle)
			{
				break;
			}
		}
	}
}
