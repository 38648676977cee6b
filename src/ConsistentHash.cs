using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A hash ring of nodes, each placed at several points, so that a key keeps its node while other
/// nodes come and go. GetNode on an empty ring throws IndexOutOfRangeException, which
/// ServerListManager takes as "fetch the list again".
/// </summary>
public class ConsistentHash<T>
{
	private const int REPLICAS = 100;
	private SortedDictionary<uint, T> circle = new SortedDictionary<uint, T>();
	private uint[] keys = new uint[0];

	public void Init(IEnumerable<T> nodes)
	{
		foreach (T node in nodes)
		{
			Add(node, false);
		}
		keys = new List<uint>(circle.Keys).ToArray();
	}

	public void Add(T node, bool updateKeys = true)
	{
		for (int i = 0; i < REPLICAS; i++)
		{
			circle[Hash(node.GetHashCode().ToString() + i)] = node;
		}
		if (updateKeys)
		{
			keys = new List<uint>(circle.Keys).ToArray();
		}
	}

	public void Remove(T node)
	{
		for (int i = 0; i < REPLICAS; i++)
		{
			circle.Remove(Hash(node.GetHashCode().ToString() + i));
		}
		keys = new List<uint>(circle.Keys).ToArray();
	}

	public T GetNode(string key)
	{
		uint hash = Hash(key);
		int index = Array.BinarySearch(keys, hash);
		if (index < 0)
		{
			index = ~index;
			if (index >= keys.Length)
			{
				index = 0;
			}
		}
		return circle[keys[index]];
	}

	private static uint Hash(string key)
	{
		return MurmurHash2.Hash(Encoding.UTF8.GetBytes(key));
	}
}
