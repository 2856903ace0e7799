/*
 * Handles an enemy hitting the player or the net: it makes the player dizzy, lowers the UI count
 * and frees an enemy slot in CollectablesManager, and it plays a fall sound on terrain contact.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyCollision : MonoBehaviour {

	private PlayerActions PlayerActionsScript;
	private GameUIScript UIScript;
	private CollectablesManager CMS;
	bool IsDied;
	public AudioClip FallAudio;


	void Start(){
		// Assumes the enemy sits under the controller object, which also holds GameUIScript and
		// CollectablesManager, and that the player is a sibling named MysticalIslandPlayer.
		PlayerActionsScript = transform.parent.parent.Find ("MysticalIslandPlayer").GetComponent<PlayerActions> ();
		UIScript = transform.parent.gameObject.GetComponent<GameUIScript> ();
		CMS = transform.parent.gameObject.GetComponent<CollectablesManager> ();
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Player" || other.gameObject.name == "NetCollider") {
			CollisionWithPlayer (other.gameObject);
		}
	}

	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "Player" || other.gameObject.name == "NetCollider") {
			CollisionWithPlayer (other.gameObject);
		} else if(other.gameObject.name.Contains("Terrain") && GameManager.CurrentGameState == GameManager.GameState.InGame){
			// The sound on channel 3 is stopped first, so each terrain hit restarts the fall
			// sound.
			SoundManager.Instance.StopAudSrc (3);
			SoundManager.Instance.PlaySound (FallAudio, 3, 0.8f);
		}
	}
	void CollisionWithPlayer(GameObject other){
		if (GameManager.CurrentGameState != GameManager.GameState.InGame || IsDied) {
			return;
		}
		// Set before any effect, so a trigger and a collision in the same step count only once.
		IsDied = true;
		PlayerActionsScript.MakeDizzy (true);
		UIScript.DecNumOfButterFlies (false);
		CMS.DecEnemyCollectableCount ();
		transform.DOScale (0, 0.8f);
		// The hit object must have a Rigidbody; its velocity is zeroed to stop it.
		other.gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		Destroy (gameObject);
	}
}
