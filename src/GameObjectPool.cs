/*
 * Reuses GameObjects loaded from Resources by path. Instantiate pops an inactive copy from that
 * path's stack or clones the prefab, and Recycle deactivates a copy and pushes it back. Recycle
 * finds the pool by the object's name, which Instantiate sets to the path, so a pooled object must
 * keep that name.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

public class GameObjectPool
{

	private static Dictionary<string, Pool> dict = new Dictionary<string, Pool>();

	public static GameObject Instantiate(string name, Vector3 position = default(Vector3))
	{
		if (!dict.ContainsKey(name))
		{
			dict[name] = new Pool(Resources.Load<GameObject>(name));
		}
		var pool = dict[name];

		GameObject go;
		if (pool.stack.Count == 0)
		{
			go = (GameObject)Object.Instantiate(pool.prefab);
			go.name = name;
		}
		else
		{
			go = (GameObject)pool.stack.Pop();
			go.SetActive(true);
		}
		go.transform.localPosition = position;
		return go;
	}

	public static void Recycle(GameObject go)
	{
		var name = go.name;
		var pool = dict[name];
		if (!pool.stack.Contains(go))
		{
			go.SetActive(false);
			pool.stack.Push(go);
		}
	}

	public static void ReleaseAll()
	{
		foreach (var name in dict.Keys)
		{
			var pool = dict[name];
			pool.stack.Clear();
		}
	}
}

public class Pool
{
	public GameObject prefab;
	public Stack stack = new Stack();

	public Pool(GameObject go)
	{
		prefab = go;
	}
}
