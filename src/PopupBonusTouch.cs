using UnityEngine;

// Popup: a bonus that can be touched to give extra point in the mini games
public class PopupBonusTouch : MonoBehaviour {
	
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
	
	/// <summary>
	/// Needs a collider on this object for the mouse or touch to reach it.
	/// </summary>
	public void OnMouseDown()
	{
		Explode ();
	}
}
