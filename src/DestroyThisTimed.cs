/*
 * Destroys its own GameObject destroyTime seconds after the component starts.
 */
using UnityEngine;

public class DestroyThisTimed : MonoBehaviour {
	
	public float destroyTime;
	
	void Start () {
	
		Destroy(gameObject, destroyTime);	
	}
}
