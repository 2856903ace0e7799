/*
 * Relays any trigger or collision contact with the player to the UI script, costing one item or
 * ending the game, and ends the chase. Touching an EnvironmentBlock also ends the chase.
 */
using UnityEngine;

public class GardCollider : MonoBehaviour {
	public GameUIScript UIScript;
	public PlayerActions PlayerActionsScript;
	public StopFollowPlayer StopFollowPlayerScript;
	public AudioClip HitPlayerAudio;

	// Use this for initialization
	void Start () {
		
	}


	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			HitPlayer ();
		} else
		if (other.gameObject.tag == "EnvironmentBlock")
			StopFollowPlayerScript.StopFollow ();
	}

	private void OnCollisionEnter(Collision other){

		if (other.gameObject.tag == "Player") {
			HitPlayer ();
		} else
		if (other.gameObject.tag == "EnvironmentBlock")
			StopFollowPlayerScript.StopFollow ();
	}

	private void HitPlayer()
	{
		// Hits outside InGame are ignored.
		if (GameManager.CurrentGameState != GameManager.GameState.InGame)
			return;
		UIScript.DecNumOfButterFlies (true);
		StopFollowPlayerScript.StopFollow ();
	}

		
}
