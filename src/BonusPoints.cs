/*
 * Moves with the scroll speed each physics step; when the Player-tagged object enters it, it
 * awards the bonus and removes itself.
 */
using UnityEngine;

public class BonusPoints : MonoBehaviour {

	
	void FixedUpdate()
	{
		transform.Translate(Vector2.right * ScrollGame.instance.speedScrollingGame * Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{		
		if(coll.transform.tag =="Player")
		{
			ScrollGame.instance.getBonus();
			Destroy(gameObject);
		}
	}

}
