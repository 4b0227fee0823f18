/*
 * When exploded, adds boobsPoint to the current score, spawns a pooled explosion at this
 * transform, then deactivates itself.
 */
using UnityEngine;

public class BoobControl : MonoBehaviour {
	
	public GameObject BoobExplosionPrefab;
	public double boobsPoint = 250;
	
	public void Explode()
	{
		GameManager.AddToCurrentScore (boobsPoint);
		
		GameObject obj = MultiplePooled.GetPooledObject(BoobExplosionPrefab, transform, true);
		obj.transform.localScale = Vector3.one;
		gameObject.SetActive (false);
	}
}
