/*
 * Reports a gem to the UI and hides it when the player touches it.
 */
using UnityEngine;

public class EatGem : MonoBehaviour {
	public GameUIScript MS;
	void OnTriggerEnter(Collider other){
		if (other.gameObject.name == "MysticalIslandPlayer") {
			MS.GemEaten ();
			gameObject.SetActive (false);
		}
	}
}
