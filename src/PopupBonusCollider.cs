/*
 * Same bonus explosion as PopupBonus, but fired by a collision; it is ignored while the time scale
 * is zero.
 */
using UnityEngine;

public class PopupBonusCollider : MonoBehaviour {
	
	public GameObject ExplosionPrefab;
	public GameObject target;
	public double Points = 500;

	public void Explode()
	{
		if (Time.timeScale != 0) {
			GameManager.AddToCurrentScore (Points);
			GameObject obj = MultiplePooled.GetPooledObject (ExplosionPrefab, transform, true);
			obj.transform.localScale = Vector3.one;
			gameObject.SetActive (false);
		}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// Matches by name, so any object named like target triggers it.
		if( collision.gameObject.name == target.name )
		{
			Explode ();
		}
	}
}
