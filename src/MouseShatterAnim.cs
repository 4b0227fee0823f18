/*
 * On a left click it raycasts from the main camera. The hit object loses its Animator, gains a
 * Rigidbody and is sent Shatter at the hit point.
 */
using UnityEngine;

public class MouseShatterAnim : MonoBehaviour {
    /* 
     * this will shatter boxes and stop their animations to prevent errors
     */
    public void Update() {
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
            Animator anim = hit.collider.GetComponent<Animator>();
            // Only objects that had an Animator get a Rigidbody here, but Shatter is sent either
            // way.
            if (anim != null) {
                Destroy(anim);
                hit.collider.gameObject.AddComponent<Rigidbody>();
            }
            hit.collider.SendMessage("Shatter", hit.point, SendMessageOptions.DontRequireReceiver);
        }
    }
}
