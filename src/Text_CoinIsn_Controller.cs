using UnityEngine;
using System.Collections;

/// <summary>
/// Coin text spawned by a brick: rises until posY_CoinMax, then goes back to the "Pools" pool.
/// </summary>
public class Text_CoinIsn_Controller : MonoBehaviour
{
	public float posY_CoinMax;

	public void CoinInsStartMove()
	{
		StartCoroutine("Coin_MoveUp");
	}

	IEnumerator Coin_MoveUp()
	{
		float posAdd = 0.06f;

		while(true)
		{
			// Waits before the first step, since the brick sets the position just after the call.
			yield return new WaitForSeconds(0.01f);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + posAdd, 0);

			if(transform.localPosition.y >= posY_CoinMax)
			{
				PathologicalGames.PoolManager.Pools["Pools"].Despawn(transform);
				break;
			}
		}
	}
}
