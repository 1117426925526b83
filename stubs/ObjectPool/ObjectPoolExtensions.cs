// Stand-in for the ObjectPool plugin's extensions on GameObject: a small pool of inactive copies per prefab.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	/// <summary>Inactive copies waiting to be spawned again, by prefab.</summary>
	static readonly Dictionary<GameObject, List<GameObject>> _pooled = new Dictionary<GameObject, List<GameObject>>();
	/// <summary>The prefab each live copy was spawned from.</summary>
	static readonly Dictionary<GameObject, GameObject> _spawned = new Dictionary<GameObject, GameObject>();
	static readonly HashSet<GameObject> _waiting = new HashSet<GameObject>();

	public static void CreatePool(this GameObject prefab)
	{
		if (!_pooled.ContainsKey(prefab))
			_pooled.Add(prefab, new List<GameObject>());
	}

	public static GameObject Spawn(this GameObject prefab)
	{
		return Spawn(prefab, Vector3.zero, Quaternion.identity, true);
	}

	public static GameObject Spawn(this GameObject prefab, bool recycle)
	{
		return Spawn(prefab, Vector3.zero, Quaternion.identity, recycle);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position)
	{
		return Spawn(prefab, position, Quaternion.identity, true);
	}

	/// <summary>
	/// recycle true takes a recycled copy when one is waiting; false always makes a new copy (used
	/// to fill the pool ahead). Either way Recycle later puts the copy back into this prefab's pool.
	/// </summary>
	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation, bool recycle = true)
	{
		CreatePool(prefab);
		List<GameObject> pooled = _pooled[prefab];
		GameObject obj = null;
		if (recycle)
		{
			// Copies destroyed while waiting (with their scene) are dropped.
			while (obj == null && pooled.Count > 0)
			{
				obj = pooled[pooled.Count - 1];
				pooled.RemoveAt(pooled.Count - 1);
				_waiting.Remove(obj);
			}
		}
		if (obj == null)
			obj = Object.Instantiate<GameObject>(prefab);

		_spawned[obj] = prefab;
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// A spawned copy goes back, switched off, to its pool; a copy already waiting there stays;
	/// anything else is destroyed.
	/// </summary>
	public static void Recycle(this GameObject obj)
	{
		if (obj == null || _waiting.Contains(obj))
			return;
		GameObject prefab;
		if (!_spawned.TryGetValue(obj, out prefab))
		{
			Object.Destroy(obj);
			return;
		}
		_spawned.Remove(obj);
		obj.SetActive(false);
		_pooled[prefab].Add(obj);
		_waiting.Add(obj);
	}
}
