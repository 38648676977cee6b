using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses clones of one object. Spawn makes a new clone when none is free; Unspawn keeps at most
/// capacity free clones and destroys the rest.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
	public delegate void InstantiatedCallBack(GameObject prefab, GameObject clonedObject);

	/// <summary>
	/// Every clone of this pool still alive, spawned or free.
	/// </summary>
	public readonly List<GameObject> all = new List<GameObject>();

	private GameObject prefab;
	private int capacity;
	private InstantiatedCallBack onInstantiated;
	private readonly Stack<GameObject> available = new Stack<GameObject>();

	/// <summary>
	/// With instantiateNow capacity clones are made at once; otherwise each is made when first
	/// needed. onInstantiated is told of every new clone.
	/// </summary>
	public static GameObjectPool Create(GameObject prefab, int capacity, bool instantiateNow, InstantiatedCallBack onInstantiated)
	{
		GameObjectPool pool = new GameObject("Pool_" + prefab.name).AddComponent<GameObjectPool>();
		pool.prefab = prefab;
		pool.capacity = capacity;
		pool.onInstantiated = onInstantiated;
		if (instantiateNow)
		{
			for (int i = 0; i < capacity; i++)
			{
				pool.available.Push(pool.CreateClone());
			}
		}
		if (PoolsManager.instance != null)
		{
			PoolsManager.instance.Add(pool);
		}
		return pool;
	}

	/// <summary>
	/// An active clone, left under the pool object.
	/// </summary>
	public GameObject Spawn()
	{
		GameObject go = null;
		while (go == null && available.Count > 0)
		{
			go = available.Pop();
		}
		if (go == null)
		{
			go = CreateClone();
		}
		go.SetActive(true);
		return go;
	}

	public void Unspawn(GameObject go)
	{
		if (!all.Contains(go) || available.Contains(go))
		{
			return;
		}
		if (available.Count >= capacity)
		{
			all.Remove(go);
			Destroy(go);
			return;
		}
		go.SetActive(false);
		go.transform.parent = transform;
		available.Push(go);
	}

	public void Clear()
	{
		foreach (GameObject go in all)
		{
			if (go != null)
			{
				Destroy(go);
			}
		}
		all.Clear();
		available.Clear();
	}

	private GameObject CreateClone()
	{
		GameObject go = Instantiate(prefab) as GameObject;
		go.SetActive(false);
		go.transform.parent = transform;
		all.Add(go);
		if (onInstantiated != null)
		{
			onInstantiated(prefab, go);
		}
		return go;
	}
}
