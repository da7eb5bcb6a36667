// Stand-in for PoolManager (PathologicalGames): a working pool. Spawn reuses a despawned copy of
// the prefab or instantiates one under the pool; Despawn deactivates the copy and keeps it.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class PrefabsDict : Dictionary<string, Transform> { }

	public class SpawnPool : MonoBehaviour
	{
		public PrefabsDict prefabs = new PrefabsDict();
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly List<Transform> despawned = new List<Transform>();

		public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
		{
			Transform instance = despawned.Find(t => t != null && prefabOf[t] == prefab);
			if (instance != null)
			{
				despawned.Remove(instance);
				instance.position = position;
				instance.rotation = rotation;
				instance.gameObject.SetActive(true);
				return instance;
			}
			instance = ((GameObject)Instantiate(prefab.gameObject, position, rotation)).transform;
			instance.parent = transform;
			prefabOf[instance] = prefab;
			return instance;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			if (!despawned.Contains(instance)) despawned.Add(instance);
		}
	}
}
