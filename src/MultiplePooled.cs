/*
 * Object pools looked up by name. Start prewarms each PoolItem child with PoolSize inactive
 * clones, and GetPooledObjectByName hands out the first inactive one. When a pool has none left,
 * its PoolType decides what happens: PoolGrow instantiates another, Recycle reuses the oldest
 * active object and limited returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplePooled : MonoBehaviour {
	
public static MultiplePooled instance;
	
	static Dictionary<string, PoolItem> pools;
	
	void Awake () {
		// Only the first copy sets instance and creates the dictionary.
		if(instance != null)return;
		instance = this;
		pools = new Dictionary<string, PoolItem>();
	}
	
	void Start () {
		PoolItem[] items = transform.GetComponentsInChildren<PoolItem>();
		foreach(PoolItem item in items)
		{
		 item.transform.parent = transform;
			item.name = item.gameObject.name;
			item.Pool = new List<GameObject>();
            for (int i = 0; i < item.PoolSize; i++)
            {
				GameObject G = Instantiate(item.GameObjectPool) as GameObject;
                G.transform.name = item.name;
				G.transform.parent = item.transform;
				G.SetActive(false);
				item.Pool.Add(G);
            }
			// Pools are registered only here, so a pool added after Start cannot be looked up.
			pools.Add(item.name, item);
		}
	}

	public static GameObject GetPooledObjectByName( string name)
	{
		GameObject G =null;
		// An unknown name throws KeyNotFoundException.
		PoolItem pool = pools[name];
		
		if(pool!=null)
		{
			for (int i = 0; i < pool.Pool.Count; i++)
			{
            	if(!pool.Pool[i].activeInHierarchy)
                return pool.Pool[i];
			}
			
			switch(pool.type)
			{ 
				case PoolItem.PoolType.PoolGrow:
					G = Instantiate(pool.GameObjectPool) as GameObject;
					G.transform.parent=pool.transform;
					pool.Pool.Add(G);
					break;
				case PoolItem.PoolType.Recycle:
					// Moves the front object to index PoolSize-1 and returns it while it is still
					// active. With PoolSize 3 and the list A, B, C, A is returned and the list
					// becomes B, C, A.
					G = pool.Pool[0];
					pool.Pool.RemoveAt(0);
					pool.Pool.Insert(pool.PoolSize-1,G);
					break;
			}
        }
        return G;
	}
    public static GameObject GetPooledObjectByName(string name, Transform T, bool Activate = true)
	{
      GameObject G = GetPooledObjectByName(name);
      // Places the object at T's position and rotation and sets its active state; a null result is
      // returned unchanged.
      if(G!=null)
      {
        G.transform.position = T.position;
        G.transform.rotation = T.rotation;
        G.SetActive(Activate);
      }
        return G;
	}
	
	public static GameObject GetPooledObject (GameObject PooledObject)
	{
        return GetPooledObjectByName(PooledObject.name);
	}
	
	public static GameObject GetPooledObject ( GameObject PooledObject, Transform T, bool Activate = true)
	{
        return GetPooledObjectByName(PooledObject.name, T, Activate);
	}

	/// <summary>
	/// Finds or creates a child named after the prefab and gives it a PoolItem. An existing
	/// PoolItem is left unchanged, and a poolSize of 0 keeps the default of 20. It must run before
	/// Start for the pool to be prewarmed and registered.
	/// </summary>
	public static void AddPrefabToPool (GameObject prefab, int poolSize = 0, PoolItem.PoolType poolType = PoolItem.PoolType.Recycle) {
		GameObject newObj = Assets.Scripts.Toolbox.FindGameObject(instance.transform, prefab.name);
		newObj.transform.parent = instance.gameObject.transform;
		PoolItem pool = newObj.GetComponent<PoolItem>();
		if (pool == null) {
			pool = newObj.AddComponent<PoolItem>();
			pool.GameObjectPool = prefab;
			pool.type = poolType;
			if (poolSize > 0) {
				pool.PoolSize = poolSize;
			}
		}
	}

}
