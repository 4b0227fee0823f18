/*
 * Hides its object when the best score, truncated to an integer, is zero or less; otherwise shows
 * it in the label.
 */
using UnityEngine;

public class BestScore : MonoBehaviour {
	public UILabel labelScore;
	// Use this for initialization
	void Start () {
		if ((int)GameManager.GetBestScore () <= 0) {
			gameObject.SetActive (false);
		} else {
			labelScore.text = ((int)GameManager.GetBestScore ()).ToString ();
		}
	}
}
