/*
 * While the time scale is non-zero, Explode adds Points to the score, spawns a pooled explosion
 * here and deactivates the bonus.
 */
using UnityEngine;

public class PopupBonus : MonoBehaviour {

	public GameObject ExplosionPrefab;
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
}
