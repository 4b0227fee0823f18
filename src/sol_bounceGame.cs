using UnityEngine;

public class sol_bounceGame : MonoBehaviour {
	
	/*
	
	
	Sol qui ne fais pas grand chose
	
	
	*/
	
	void OnCollisionEnter2D(Collision2D coll) {
       // The name compared includes a trailing space and must match the scene object exactly.
       if (coll.transform.name == "Target ") {
			print ("Game Over");
			GameManager.ShowResult(false);
		}
	}
}
