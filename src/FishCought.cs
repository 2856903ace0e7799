using UnityEngine;
using DG.Tweening;

public class FishCought : MonoBehaviour {

	private CollectablesManager bfmScript;
	private GameUIScript UIScript;
	private PlayerActions PlayerActionsScript;
	public AudioClip FallAudio;


	void Start () {
		bfmScript = transform.parent.gameObject.GetComponent <CollectablesManager> ();
		UIScript = transform.parent.gameObject.GetComponent <GameUIScript>();
		PlayerActionsScript = transform.parent.parent.Find ("MysticalIslandPlayer").GetComponent<PlayerActions> ();
	}

	void OnCollisionEnter(Collision other){
		if (other.gameObject.name.Contains("Terrain") && GameManager.CurrentGameState == GameManager.GameState.InGame) {
			SoundManager.Instance.PlaySound (FallAudio, 3, 0.8f);
		}
	}

	/// <summary>
	/// The collider is switched off at the catch, so a second net hit before the delayed Destroy
	/// does not count the fish again.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "NetCollider") {
			PlayerActionsScript.PlaySound ("CatchButterFly");
			UIScript.IncNumOfButterFlies (1);
			bfmScript.DecCollectableCount();
			bfmScript.ThroughStars (transform.position);
			GetComponent<Collider> ().enabled = false;
			transform.DOScale (0, 0.8f);
			// Waits past the 0.8 second shrink so it can finish before the fish is removed.
			Destroy (gameObject, 0.9f);
		}
	}
}
