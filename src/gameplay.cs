/*
 * Moves the bounce game's trampoline left and right by arrow keys and device tilt, clamped between
 * posX_min and posX_max; the level narrows it and widens its range, and once the game ends its
 * collider is turned off.
 */
using UnityEngine;

public class gameplay : MonoBehaviour {
	public float speed;
	public float posX_min;
	public float posX_max;
	private float modifTailleTrampolin;
	public float factor;
	private float lastInput;
	private float lastVector;
	
	// Use this for initialization
	void Start () {
		// At level 2 the x scale shrinks by 0.19 and each bound moves out by 0.4.
		modifTailleTrampolin = BounceGameManager.instance.lvl * 0.095f;
		transform.localScale = new Vector2(transform.localScale.x - modifTailleTrampolin,transform.localScale.y);
		
		posX_min -= BounceGameManager.instance.lvl * 0.2f;
		posX_max += BounceGameManager.instance.lvl * 0.2f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(BounceGameManager.instance.GameIsEnd){
			
			
			//Code minable, désactive les coll du trampolin
			GetComponent<Rigidbody2D>().collider2D.enabled =false;
			
			
		} else {
			Vector3 dir = Vector3.zero;
	    	dir.x = Input.acceleration.x;

			if(Input.GetKey(KeyCode.LeftArrow)) {
				transform.Translate(transform.right * -speed * Time.deltaTime);
			}else if(Input.GetKey(KeyCode.RightArrow)){
				transform.Translate(transform.right * speed * Time.deltaTime);
			}
	 
	    	// Caps tilt movement at speed units per second.
	    	if(dir.sqrMagnitude > 1)
	      		dir.Normalize();
	 
	 		dir *= Time.deltaTime;
	 
	 		transform.Translate(dir * speed);
				
			float deltaInput = Input.acceleration.x - lastInput;
			lastInput = Input.acceleration.x;
	 
			// Adds a kick from sudden tilt changes; Lerp clamps t to 1, so once Time.time * factor
			// reaches 1 lastVector is just five times the change.
			lastVector = Mathf.Lerp(lastVector, deltaInput * 5f, Time.time * factor);
	 
	 		transform.position = new Vector3(transform.position.x + lastVector, transform.position.y, transform.position.z);
	 		
	 		if(transform.position.x < posX_min){
	 			transform.position = new Vector2(posX_min,transform.position.y);
	 		}else if(transform.position.x > posX_max){
	 			transform.position = new Vector2(posX_max,transform.position.y);
	 		}
		}
	}
}
