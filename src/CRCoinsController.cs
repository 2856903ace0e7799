/*
 * Collects a coin once per reset: the first player contact plays the coin sound at the parent's
 * current pitch, raises that pitch, hides the coin by zero scale and credits the game manager.
 */
using UnityEngine;

public class CRCoinsController : MonoBehaviour {
	private bool wasDetected;
	internal AudioSource audSrcLocal;

	private CRCoinsParent parentCoinController;

	// Use this for initialization
	void Start () {
		audSrcLocal = GetComponent<AudioSource> (); 
		parentCoinController = GetComponentInParent<CRCoinsParent> ();
		GeneralAudioManager.Instance.AddGameAudioSource (audSrcLocal);
	}

	void OnTriggerEnter(Collider col){
		if (col.CompareTag ("Player") && !wasDetected ) {
			wasDetected = true;
			// Pitch is read before AddAudioPitch, so the first coin plays at 1.0 and the next at
			// 1.05.
			audSrcLocal.pitch = parentCoinController.GetCurrentPitch();
			audSrcLocal.Play ();
			parentCoinController.AddAudioPitch ();
			DisableCoin ();
			CastelRaiderGameManager.Instance.AddCollectedCoin ();
		}
	}

	private void DisableCoin(){
		transform.localScale = Vector3.zero;
	}

	public void RestCoins(){
		transform.localScale = Vector3.one * 3;
		wasDetected = false;
	}
}
