/*
 * Registry of GameObjectPool objects, reached through a static instance set in the constructor;
 * Add ignores duplicates. Remove clears a pool, unregisters it and destroys its GameObject at
 * once. Clear walks a copy because Remove edits the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolsManager : MonoBehaviour
{
	public static PoolsManager instance;
	private List<GameObjectPool> pools = new List<GameObjectPool>();

	public PoolsManager()
	{
		instance = this;
	}

	public void Add(GameObjectPool pool)
	{
		if (!pools.Contains(pool))
			pools.Add(pool);
	}
	
	public void Remove(GameObjectPool pool)
	{
		if (pool == null)
			return;
		
		pool.Clear();
		pools.Remove(pool);
		
		DestroyImmediate(pool.gameObject);
	}
	
	public void Clear()
	{
		foreach (GameObjectPool pool in new List<GameObjectPool>(pools))
		{
			Remove(pool);
		}
	}
}
