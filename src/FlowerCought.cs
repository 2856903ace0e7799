/*
 * Handles a collectable caught by the net: it plays the catch sound, raises the UI count, frees a
 * slot, throws stars and destroys itself.
 */
using UnityEngine;

public class FlowerCought : MonoBehaviour {
	
	private Collider col;
	private CollectablesManager bfmScript;
	private GameUIScript UIScript;
	private PlayerActions PlayerActionsScript;


	void Start () {
		col = GetComponent <Collider> ();
		bfmScript = transform.parent.gameObject.GetComponent <CollectablesManager> ();
		UIScript = transform.parent.gameObject.GetComponent <GameUIScript>();
		PlayerActionsScript = transform.parent.parent.Find ("MysticalIslandPlayer").GetComponent<PlayerActions> ();
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "NetCollider") {
			PlayerActionsScript.PlaySound ("CatchButterFly");
			UIScript.IncNumOfButterFlies (1);
			bfmScript.DecCollectableCount();
			// The stars start 0.3 above the object.
			bfmScript.ThroughStars (new Vector3 (transform.position.x,transform.position.y+0.3f,transform.position.z));
			Destroy (gameObject);
		}
	}
}
