// Stand-in for PathologicalGames SpawnPool: a named pool that reuses despawned instances of its prefabs.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool : MonoBehaviour {
	public string poolName;
	public GameObject[] prefabs;
	private List<Transform> spawned, despawned;

	void Awake () {
		spawned = new List<Transform>();
		despawned = new List<Transform>();
		if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
		PoolManager.Pools[poolName] = this;
	}

	void OnDestroy () {
		SpawnPool p;
		if (PoolManager.Pools.TryGetValue(poolName, out p) && ReferenceEquals(p, this)) PoolManager.Pools.Remove(poolName);
	}

	public Transform Spawn (string prefabName) {
		return Spawn(prefabName, Vector3.zero);
	}

	public Transform Spawn (string prefabName, Vector3 pos) {
		GameObject prefab = System.Array.Find(prefabs, p => p != null && p.name == prefabName);
		if (prefab == null) {
			Debug.LogError("SpawnPool " + poolName + " has no prefab " + prefabName);
			return null;
		}
		despawned.RemoveAll(d => d == null);
		Transform t = despawned.Find(d => d.name == prefabName);
		if (t != null) {
			despawned.Remove(t);
		} else {
			GameObject go = (GameObject)Instantiate(prefab);
			go.name = prefabName;
			t = go.transform;
		}
		t.parent = transform;
		t.position = pos;
		t.rotation = prefab.transform.rotation;
		t.gameObject.SetActive(true);
		spawned.Add(t);
		return t;
	}

	public void Despawn (Transform t) {
		if (!spawned.Remove(t)) {
			Debug.LogWarning("SpawnPool " + poolName + " did not spawn " + t);
			return;
		}
		t.gameObject.SetActive(false);
		t.parent = transform;
		despawned.Add(t);
	}
}
