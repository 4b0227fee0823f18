/*
 * Any collision with this object finds the object named Player, kills it and shows a losing
 * result.
 */
using UnityEngine;

public class groundFail : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	

	void OnCollisionEnter2D(Collision2D coll)
	{
		print("FAIL SOL");
		GameObject player=GameObject.Find("Player");
		controlFlyGame myPlayer=player.GetComponent<controlFlyGame>();
		myPlayer.dead();	
		GameManager.ShowResult(false);
	}
}
