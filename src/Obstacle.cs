/*
 * Moves with the scroll speed each physics step; a collision with the Player-tagged object kills
 * the player and shows a losing result.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	void FixedUpdate()
	{
		transform.Translate(Vector2.right * ScrollGame.instance.speedScrollingGame * Time.deltaTime);
	}	

	void OnCollisionEnter2D(Collision2D coll)
	{		
		if(coll.transform.tag =="Player")
		{
			print("Game Over");
			controlFlyGame myPlayer=coll.transform.GetComponent<controlFlyGame>();
			myPlayer.dead();
			GameManager.ShowResult(false);
		}
	}
}
