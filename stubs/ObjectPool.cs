// Stand-in for the ObjectPool script: reuses deactivated copies of prefabs, looked up by prefab name.
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public static ObjectPool instance;

	private readonly Dictionary<string, List<GameObject>> pooled = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>A pooled object of that type, activated; else, unless onlyPooled, a new copy of its prefab; else null.</summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled)
	{
		if (pooled.TryGetValue(objectType, out var list))
		{
			while (list.Count > 0)
			{
				GameObject obj = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				if (obj == null) continue;
				obj.SetActive(true);
				return obj;
			}
		}
		if (onlyPooled) return null;
		// Prefabs the host registered with EngineHost are found by name.
		if (EngineHost.prefabs.TryGetValue(objectType, out GameObject registered) && registered)
		{
			GameObject obj = Instantiate(registered) as GameObject;
			obj.name = objectType;
			return obj;
		}
		return null;
	}

	/// <summary>Deactivates the object and keeps it for reuse under its name.</summary>
	public void PoolObject(GameObject obj)
	{
		if (obj == null) return;
		obj.SetActive(false);
		if (!pooled.TryGetValue(obj.name, out var list)) pooled[obj.name] = list = new List<GameObject>();
		if (!list.Contains(obj)) list.Add(obj);
	}
}
