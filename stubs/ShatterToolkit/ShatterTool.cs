// Stand-in for the Shatter Toolkit (not the toolkit): on "Shatter" at a point, sends PreSplit with a
// plane through it, copies its object into two pieces, sends PostSplit with them and destroys the
// object. No mesh is cut.
using UnityEngine;

public class Edge {}

public class ShatterTool : MonoBehaviour {
	public void Shatter (Vector3 point) {
		gameObject.SendMessage("PreSplit", new Plane[] { new Plane(Vector3.right, point) }, SendMessageOptions.DontRequireReceiver);
		GameObject[] pieces = { (GameObject)Instantiate(gameObject), (GameObject)Instantiate(gameObject) };
		gameObject.SendMessage("PostSplit", pieces, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
