/*
 * Settings for one pool that MultiplePooled reads: the prefab, how many copies to prewarm, what
 * happens when none are free, and the live list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolItem : MonoBehaviour {
	
	public GameObject GameObjectPool;
	public int PoolSize=20;
	
	public enum PoolType {Recycle, PoolGrow, limited};
	public PoolType type = PoolType.Recycle;

	[HideInInspector]
	public List<GameObject>  Pool;
	
	void Awake () {
		
		Pool = new List<GameObject>();
	}
}
