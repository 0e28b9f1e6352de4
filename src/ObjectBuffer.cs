/*
 * Pool keyed by prefab index. InstantiateObject reuses the first inactive copy of that prefab,
 * repositioned and reactivated, or instantiates and records a new one. DestroyBufferObject only
 * deactivates, which leaves the object ready for reuse. Static calls go through the instance set
 * by the last Awake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 对象缓冲池
/// </summary>
public class ObjectBuffer : MonoBehaviour {
	public GameObject[] prefabs;
	private List<GameObject>[] pools;
	private static ObjectBuffer instance;

	void Awake () {
		instance = this;
		// Each prefab slot gets its own list, including slots left without a prefab.
		pools = new List<GameObject>[prefabs.Length];
		for (int i = 0; i < pools.Length; i++) {
			pools[i] = new List<GameObject>();
		}
	}

	//取出一个未使用的对象，没有就新建
	public static GameObject InstantiateObject (int index, Vector3 pos, Quaternion rot) {
		List<GameObject> pool = instance.pools[index];
		foreach (GameObject go in pool) {
			if (!go.active) {
				go.transform.position = pos;
				go.transform.rotation = rot;
				go.active = true;
				return go;
			}
		}
		GameObject obj = Instantiate(instance.prefabs[index], pos, rot) as GameObject;
		pool.Add(obj);
		return obj;
	}

	public static void DestroyBufferObject (GameObject go) {
		go.active = false;
	}
}
