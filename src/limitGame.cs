/*
 * Destroys every object that collides with this boundary.
 */
using UnityEngine;

public class limitGame : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D actor)
	{		
		GameObject.Destroy(actor.gameObject);
	}
}
