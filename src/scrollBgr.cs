using UnityEngine;

public class scrollBgr : MonoBehaviour {

	private float speedScroll;
	public float lvlParalax;
	// Use this for initialization
	void Start () {
		// Dividing by lvlParalax slows distant layers; it must not be zero.
		speedScroll=ScrollGame.instance.speedScrollingGame/lvlParalax;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector2.right * speedScroll * Time.deltaTime);
	}
}
