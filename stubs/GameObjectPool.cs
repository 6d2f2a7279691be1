// Stand-in for the GameObjectPool helper: a pool of prefab clones. Objects would go back into the
// pool only through a return call, which this game never makes, so each Spawn makes a new clone.
// The initial capacity and the flag are kept for the constructor's shape only.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool {
	readonly GameObject prefab;
	readonly Action<GameObject> initAction;
	readonly List<GameObject> spawned = new List<GameObject>();

	public GameObjectPool(GameObject prefab, uint initialCapacity, Action<GameObject> initAction, bool flag) {
		this.prefab = prefab;
		this.initAction = initAction;
	}

	public GameObject Spawn(Vector3 position, Quaternion rotation) {
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		go.transform.position = position;
		go.transform.localRotation = rotation;
		if (initAction != null) {
			initAction(go);
		}
		go.SetActive(true);
		spawned.Add(go);
		return go;
	}

	// Visits the clones that still exist (the active ones only, when activeOnly), over a copy of
	// the list so the action may deactivate or destroy them.
	public void ForEach(Action<GameObject> action, bool activeOnly) {
		spawned.RemoveAll(go => go == null);
		foreach (GameObject go in spawned.ToArray()) {
			if (go == null) {
				continue;
			}
			if (activeOnly && !go.activeSelf) {
				continue;
			}
			action(go);
		}
	}
}
