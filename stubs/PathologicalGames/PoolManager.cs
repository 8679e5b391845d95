// Replacement for the PathologicalGames pooling plug-in: own code written from what the game
// calls. A pool spawns clones of its prefabs by name and keeps despawned ones for reuse. See
// README.md.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, Pool> Pools = new Dictionary<string, Pool>();
	}

	public class Pool : MonoBehaviour
	{
		public string poolName;
		public List<Transform> prefabs = new List<Transform>();
		readonly List<Transform> despawned = new List<Transform>();

		void Awake()
		{
			PoolManager.Pools[poolName] = this;
		}

		public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation)
		{
			Transform instance = despawned.Find(t => t.name == prefabName);
			if (instance != null)
			{
				despawned.Remove(instance);
			}
			else
			{
				Transform prefab = prefabs.Find(t => t.name == prefabName);
				instance = ((GameObject)Instantiate(prefab.gameObject, position, rotation)).transform;
				instance.parent = transform;
			}
			instance.localPosition = position;
			instance.gameObject.SetActive(true);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			if (!despawned.Contains(instance)) despawned.Add(instance);
			instance.gameObject.SetActive(false);
		}
	}
}
