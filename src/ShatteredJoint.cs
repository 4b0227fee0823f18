/*
 * Breaks this object on a hard enough impact and pins a piece to the feet. A collision counts only
 * after cooldownTime seconds and at requiredForce relative speed. The feet then lose their
 * Animator and gain a Rigidbody, and this object's collider is told to Shatter. PostSplit gives
 * the pieces Rigidbodies and joins the piece found by the linecast to the feet.
 */
using UnityEngine;

public class ShatteredJoint : MonoBehaviour 
{
	public LayerMask Mask;
	public GameObject feet;
	public float requiredForce = 1f;
	public float cooldownTime = 0.5f;
	public Transform startRay;
	public Transform endRay;

	private float timeSinceInstantiated;
	
	public void Update()
	{
		timeSinceInstantiated += Time.deltaTime;
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if(timeSinceInstantiated >= cooldownTime)
		{
			if(collision.relativeVelocity.magnitude >= requiredForce)
			{
				foreach(ContactPoint contact in collision.contacts)
				{
					if(contact.otherCollider == collision.collider)
					{
						Animator anim = feet.GetComponent<Animator>();
						if(anim)
						{
							Destroy(anim);
						}
						
						// The feet need a Rigidbody before PostSplit runs, since the FixedJoint
						// connects to it.
						if(feet.rigidbody == null)
						{
							feet.AddComponent<Rigidbody>();
							feet.rigidbody.mass = 10f;
							feet.rigidbody.drag = 0.25f;
							feet.rigidbody.angularDrag = 0.25f;
						}
						
						contact.thisCollider.SendMessage("Shatter", contact.point, SendMessageOptions.DontRequireReceiver);
						break;
					}
				}
			}
		}
	}
	
	public void PostSplit(GameObject[] newGameObjects)
	{	
		foreach(GameObject go in newGameObjects)
		{
			if(go.rigidbody == null)
			{
				go.AddComponent<Rigidbody>();
				go.rigidbody.mass = 2.5f;
				go.rigidbody.drag = 0.05f;
				go.rigidbody.angularDrag = 0.05f;
			}
		}
		RaycastHit hit;
		
		// After splitting, the first collider on Mask between the two ray points receives a
		// FixedJoint to the feet.
		if(Physics.Linecast(startRay.position, endRay.position, out hit, Mask))
		{
			FixedJoint fj = hit.collider.gameObject.AddComponent<FixedJoint>();
			fj.connectedBody = feet.rigidbody;	
		}
	}
}
