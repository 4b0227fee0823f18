using UnityEngine;
using System.Collections.Generic;

public class MultiplePooled : MonoBehaviour {
	
public static MultiplePooled instance;
	
	static Dictionary<string, PoolItem> P;
	
	void Awake () {
		if(instance != null)return;
		instance = this;
		P = new Dictionary<string, PoolItem>();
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
			P.Add(item.name, item);
		}
	}

	public static GameObject GetPooledObectByName( string name)
	{
		GameObject G =null;
		PoolItem P1 = P[name];
		
		if(P1!=null)
		{
			for (int i = 0; i < P1.Pool.Count; i++)
			{
            	if(!P1.Pool[i].activeInHierarchy)
                return P1.Pool[i];
			}
			
			switch(P1.type)
			{ 
				case PoolItem.PoolType.PoolGrow:
					G = Instantiate(P1.GameObjectPool) as GameObject;
					G.transform.parent=P1.transform;
					P1.Pool.Add(G);
					break;
				case PoolItem.PoolType.Recycle:
					G = P1.Pool[0];
					P1.Pool.RemoveAt(0);
					P1.Pool.Insert(P1.PoolSize-1,G);
					break;
			}
        }
        return G;
	}
    public static GameObject GetPooledObjectByName(string name, Transform T, bool Activate = true)
	{
      GameObject G = GetPooledObectByName(name);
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
        return GetPooledObectByName(PooledObject.name);
	}
	
	public static GameObject GetPooledObject ( GameObject PooledObject, Transform T, bool Activate = true)
	{
        return GetPooledObjectByName(PooledObject.name, T, Activate);
	}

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
