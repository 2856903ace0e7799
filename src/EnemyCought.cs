/*
 * Handles a caught enemy: when the net or the player touches it during play, it plays the catch
 * sound, makes the player dizzy, lowers the UI count, frees an enemy slot and destroys itself.
 */
using UnityEngine;

public class EnemyCought : MonoBehaviour {

	private CollectablesManager bfmScript;
	private GameUIScript UIScript;
	private PlayerActions PlayerActionsScript;
	bool IsDied;

	void Start () {
		bfmScript = transform.parent.gameObject.GetComponent <CollectablesManager> ();
		UIScript = transform.parent.gameObject.GetComponent <GameUIScript>();
		PlayerActionsScript = transform.parent.parent.Find ("MysticalIslandPlayer").GetComponent<PlayerActions> ();
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "NetCollider" || other.gameObject.name == "MysticalIslandPlayer") {
			if (GameManager.CurrentGameState != GameManager.GameState.InGame || IsDied) {
				return;
			}
			// Guards against a second trigger before the object is destroyed at the end of the
			// frame.
			IsDied = true;
			PlayerActionsScript.PlaySound ("Catch");
			PlayerActionsScript.MakeDizzy (true);
			UIScript.DecNumOfButterFlies (false);
			bfmScript.DecEnemyCollectableCount ();
			Destroy (gameObject);
		}
	}
}
