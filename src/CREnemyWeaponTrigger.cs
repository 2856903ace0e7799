/*
 * Deals one point of damage and shows the hit layer the first time the player enters this weapon
 * trigger while not holding the sword; isPlayerDetected is public and is not reset in this class.
 */
using UnityEngine;

public class CREnemyWeaponTrigger : MonoBehaviour {
	public bool isPlayerDetected;
	private AudioSource audSrcPlayerHit;
	public AudioClip audClpPlayerHit;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider col){

		if (col.CompareTag ("Player") && !isPlayerDetected && !CastelRaiderGameManager.Instance.hasSword) {
			isPlayerDetected = true;
			CastelRaiderGameManager.Instance.SubtractPlayerHealth ();
			DetectorManager.Instance.ShowHitLayer ();
		}
	}
}
