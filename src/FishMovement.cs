/*
 * Makes a fish jump once, after a random 2 to 7 seconds of InGame time, by turning on physics and
 * applying one random impulse.
 */
using UnityEngine;

public class FishMovement : MonoBehaviour {

	Rigidbody RB;
	float Timer;
	private int sign =1;
	Animator anim;
	float jumpTime;
	public AudioClip JumpAudio;

	void Start () {
		RB = GetComponent<Rigidbody> ();
		jumpTime = Random.Range (2f, 7f);
		Debug.Log ("jumpTime:  " + jumpTime);
		anim = GetComponent<Animator> ();
		RB.velocity = Vector3.zero;
	}

	void Update () {
		if (GameManager.CurrentGameState != GameManager.GameState.InGame)
			return;
		
		// Setting Timer to 16 after the jump stops both counting and jumping, so the fish jumps
		// only once.
		if (Timer < 16) {
			Timer += Time.deltaTime;
		}
		if (Timer > jumpTime && Timer < 15){
			Jump ();
			Timer = 16;
		}
	}

	void Jump(){
		SoundManager.Instance.PlaySound (JumpAudio, 1, 0.75f);
		RB.useGravity = true;
		RB.constraints = RigidbodyConstraints.None;
		// Random yaw, rolled -90 degrees about Z.
		transform.rotation = Quaternion.Euler (new Vector3 (0,Random.Range (0,360),-90));
		RB.AddForce(Random.Range(-120, 140), 260f, Random.Range(-220, -130));
	}
}
