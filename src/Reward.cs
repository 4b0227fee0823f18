/*
 * Shows its object only when GameManager reports the reward for RewardKey as true.
 */
using UnityEngine;

public class Reward : MonoBehaviour {
	public string RewardKey;

	// Use this for initialization
	void Start () {
		if (GameManager.GetRewardStatus (RewardKey)) {
			gameObject.SetActive(true);
		} else {
			gameObject.SetActive(false);
		}
	}
}
