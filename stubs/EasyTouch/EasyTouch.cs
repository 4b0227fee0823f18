// Stand-in for EasyTouch (not EasyTouch): raises On_SwipeEnd with the swipe's vector when a touch
// that Input reports lifts after moving.
using UnityEngine;

public class Gesture {
	public Vector2 swipeVector;
}

public class EasyTouch : MonoBehaviour {
	public delegate void SwipeEndHandler (Gesture gesture);
	public static event SwipeEndHandler On_SwipeEnd;

	Dictionary<int, Vector2> starts = new Dictionary<int, Vector2>();

	void Update () {
		foreach (Touch touch in Input.touches) {
			Vector2 start;
			if (touch.phase == TouchPhase.Began) starts[touch.fingerId] = touch.position;
			else if (touch.phase == TouchPhase.Ended && starts.TryGetValue(touch.fingerId, out start)) {
				starts.Remove(touch.fingerId);
				if ((touch.position - start).sqrMagnitude > 0f && On_SwipeEnd != null)
					On_SwipeEnd(new Gesture { swipeVector = touch.position - start });
			}
		}
	}
}
