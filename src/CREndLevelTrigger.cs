/*
 * Plays a treasure sound from an AudioSource it adds at Start and fires the static end-of-level
 * event the first time the player enters its trigger.
 */
using UnityEngine;

public class CREndLevelTrigger : MonoBehaviour {

	private bool isPlayerDetected;
	public AudioClip clpTreasure;

	private AudioSource audSrcLocal;

	void OnEnable(){
	}

	void OnDisable(){
	}

	// Use this for initialization
	void Start () {
		audSrcLocal = gameObject.AddComponent<AudioSource>();
		audSrcLocal.clip = clpTreasure;
		audSrcLocal.playOnAwake = false;
		audSrcLocal.loop = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if (col.CompareTag ("Player") && !isPlayerDetected) {
			// Nothing here clears the flag, so one instance ends the level once.
			isPlayerDetected = true;
			audSrcLocal.Play ();
			CastelRaiderGameManager.EndLevel ();
		}
	}
}
