/*
 * After a split, gives each new piece that has no Rigidbody one, using the set drag and angular
 * drag.
 */
using UnityEngine;

public class PostSplitRigidBody : MonoBehaviour
{
	public float angularDrag;
	public float drag;
	
	public void PostSplit(GameObject[] newGameObjects) 
	{
		foreach(GameObject go in newGameObjects)
		{
			if(go.rigidbody == null)
			{
				Rigidbody rbody = go.AddComponent<Rigidbody>();
				rbody.drag = drag;
				rbody.angularDrag = angularDrag;
			}
		}
	}
}
