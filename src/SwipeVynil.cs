/*
 * Throws a pooled vinyl when a swipe ends through EasyTouch, or on mouse release when there are no
 * touches. Start subscribes to GameManager's events, and GameStart adds the swipe handler and
 * turns throwing on. Each throw respawns the vinyl at the spawn point with zero velocity before
 * adding force. Game end, disable and destroy all remove the handlers.
 */
using UnityEngine;

public class SwipeVynil : MonoBehaviour 
{
	/* This script was made to handle the VYNIL throwing when tapping the scree
		it uses EasyTouch line to controll the direction and speed of the throw
		and MultiplePooled to contril the on-scree objects
	*/
	
	bool GameStarted;
	
	public GameObject vynilPrefab;
	public Transform vynilSpawnPoint;
	GameObject vynil;
	public Animation vynilLoading;
	
	public float throwForce;
	public float throwZRatio;
	
	public float minThrowForce;
	public float maxThrowForce;
		
	
	void Start()
	{
		GameManager.instance.OnGameStart +=   GameStart;
		GameManager.instance.OnGameEnd +=     GameEnd;
	}
	
	public void GameStart()
	{
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		GameStarted = true;
	}
	
	public void GameEnd(bool win)
	{
		UnsubscribeEvent(win);
	}
	
	void OnDisable()
	{
		UnsubscribeEvent(true);
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent(true);
	}
	
	void UnsubscribeEvent(bool win) 
	{
		// After a win GameStarted stays true, so mouse throws in Update keep working while the
		// swipe handler is removed; after a loss they stop.
		GameStarted = win;
	
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		
		if(GameManager.instance)
		{
			GameManager.instance.OnGameStart -=  GameStart;
			GameManager.instance.OnGameEnd -=  GameEnd;
		}	
		
	}
	
	float mouseThrowForce;
	float mouseThrowSpeed = 50.0f;
	
	void Update()	//Mouse handling
	{
		if(GameStarted && Input.touchCount <= 0) 
		{
			if(Input.GetMouseButton(0))
			{
				// Holding the button builds force at 50 per second toward maxThrowForce, so a 0.4
				// s hold gives 20 when the maximum is higher.
				mouseThrowForce = Mathf.MoveTowards(mouseThrowForce, maxThrowForce, mouseThrowSpeed * Time.deltaTime);
			}
			
			if(Input.GetMouseButtonUp(0))
			{		
				RespawnVynil();
				
				 // The mouse point is projected mouseThrowForce units past the near plane, and the
				 // throw direction runs from the camera to that point.
				 Vector3 _worldMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane + mouseThrowForce));
				
				Vector3 SelectedPosition = Camera.main.gameObject.transform.position;
				
				Vector3 DirVector = _worldMousePos - SelectedPosition;
				
				DirVector.Normalize();
				mouseThrowForce = Mathf.Clamp(mouseThrowForce, minThrowForce, maxThrowForce);
				Vector3 currentForce = DirVector*mouseThrowForce;
				vynil.rigidbody.AddForce(currentForce,ForceMode.Acceleration);
				
				mouseThrowForce = 0;
			}
		}
	}
	
	void On_SwipeEnd(Gesture gesture)
	{
		RespawnVynil();
		
		float _throwXForce = gesture.swipeVector.normalized.x;
		float _throwYForce = gesture.swipeVector.normalized.y;
		
		// A swipe vector of length 300 gives speed 3, so forces of 3 × throwForce and 3 ×
		// throwZRatio, each clamped to the min and max.
		float swipeSpeed = gesture.swipeVector.magnitude / 100;
		float finalThrowForce = swipeSpeed * throwForce;
		float finalThrowZForce = swipeSpeed * throwZRatio;
		
		finalThrowForce = Mathf.Clamp(finalThrowForce, minThrowForce, maxThrowForce);
		finalThrowZForce = Mathf.Clamp(finalThrowZForce, minThrowForce, maxThrowForce);

		// Screen x drives world x and screen y drives world z, while the separate Z force pushes
		// the vinyl along world y.
		vynil.rigidbody.AddForce(_throwXForce * finalThrowForce, finalThrowZForce, _throwYForce * finalThrowForce, ForceMode.Acceleration);
	}
	
	void RespawnVynil() //using MultiplePooled
	{
		vynil = MultiplePooled.GetPooledObject(vynilPrefab, vynilSpawnPoint.transform, true);
		vynil.rigidbody.velocity = Vector3.zero;
		vynil.rigidbody.angularVelocity = Vector3.zero;
		vynilLoading.Play();
	}
}
