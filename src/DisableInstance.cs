using UnityEngine;

//activate on event to the owner game object
public class DisableInstance : MonoBehaviour {
	
	/// <summary>
	/// Shows the object for any non-null value and hides it for null.
	/// </summary>
	public void Disable (object value) {
		if (value != null){
			gameObject.SetActive(true);
		}else{
			gameObject.SetActive(false);
		}
	}
}
