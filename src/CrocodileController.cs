/*
 * Drives a crocodile that waits idle, charges at the spot where the player stood when it touched
 * the trigger, and then walks back home. Update runs one of two phases, either following or
 * returning. Each phase first turns in place toward DestenationPos until within 10 degrees, then
 * walks at 1 unit per second on the flat. On reaching the target, the chase ends by clearing the
 * player's dizziness and scheduling ReturnHome. Reaching home clears both flags, which lets the
 * trigger start a new chase.
 */
using UnityEngine;

public class CrocodileController : MonoBehaviour {
	public PlayerActions PlayerActionsScript;
	Animator Anim;
	public bool IsFollow;
	public bool IsReturnHome;
	bool IsLook;

	public Vector3 DestenationPos;
	public Transform HomeDestination;
	Vector3 LerpPosition;

	public AudioClip CrocodileAttack;

	GameManager GMScript;

	void Start(){
		Anim = GetComponent<Animator>();
		GMScript = GameMangerFinder.GMScript;
		ReturnHome ();
	}

	void Update () {
		if (GameManager.CurrentGameState != GameManager.GameState.InGame)
			return;
		if (IsFollow) {
			Vector3 relativePos = DestenationPos - transform.localPosition;

			relativePos.y = 0;
			// Zeroing Y keeps the turn to yaw only.
			Quaternion rotation = Quaternion.LookRotation (relativePos);
			if (!IsLook) {
				transform.rotation = Quaternion.Lerp (transform.rotation, rotation, 2.5f * Time.deltaTime);
				// IsLook then latches, so walking starts and turning stops until the next phase
				// resets it.
				if (Quaternion.Angle(transform.rotation, rotation)<10){
					IsLook = true;
				}
			}

			if (IsLook) {
				// It keeps moving while the X or the Z gap exceeds 0.09; arrival needs both close.
				if ((Mathf.Abs (DestenationPos.x - transform.localPosition.x) > 0.09f) ||((Mathf.Abs (DestenationPos.z - transform.localPosition.z) > 0.09f))) {
					// Within 0.7 on both axes the attack sound and animation value 3 are used each
					// frame; farther away, value 2 is used.
					if((Mathf.Abs (DestenationPos.x - transform.localPosition.x) < 0.7f) && (Mathf.Abs (DestenationPos.z - transform.localPosition.z) < 0.7f) ){
						SoundManager.Instance.PlaySound (CrocodileAttack, 2, 0.8f);
						Debug.Log ("Attcak");
						ChangeAnimation (3);
					} else {
						ChangeAnimation (2);
					}
					float step = 1 * Time.deltaTime;
					// MoveTowards never overshoots, so arrival within 0.09 is reached.
					LerpPosition = Vector3.MoveTowards (transform.localPosition, DestenationPos, step);
					ChangePosition (LerpPosition);
				} else {
					// IsLook is cleared so the return trip turns toward home before walking.
					PlayerActionsScript.RemoveDizzy ();
					IsLook = false;
					StopFollowPlayer ();
				}
			}
		} else if (IsReturnHome) {
			// The vector runs from the crocodile to home, as in the chase, so it faces the way it walks.
			Vector3 relativePos = DestenationPos - transform.localPosition;
			relativePos.y = 0;
			Quaternion rotation = Quaternion.LookRotation (relativePos);
			if (!IsLook) {
				transform.rotation = Quaternion.Lerp (transform.rotation, rotation, 2.5f * Time.deltaTime);
			}
			if (Quaternion.Angle(transform.rotation, rotation)<10){
				IsLook = true;
			}
			if (IsLook) {
				if ((Mathf.Abs (DestenationPos.x - transform.localPosition.x) > 0.09f) ||((Mathf.Abs (DestenationPos.z - transform.localPosition.z) > 0.09f))) {
					ChangeAnimation (2);
					float step = 1 * Time.deltaTime;
					LerpPosition = Vector3.MoveTowards (transform.localPosition, DestenationPos, step);
					ChangePosition (LerpPosition);
				} else {
					ChangeAnimation (1);
					StopPlayer ();
				}
			}
		}
	}

	void ChangePosition(Vector3 newPos){
		transform.localPosition = newPos;
	}

	public void FollowPlayer(){
		if (IsFollow)
			return;
		IsLook = false;
		IsFollow = true;
		IsReturnHome = false;
		// The target is captured once, so the crocodile charges the spot where the player stood
		// and does not track the player afterwards.
		DestenationPos = PlayerActionsScript.gameObject.transform.localPosition;
		SoundManager.Instance.PlaySound (CrocodileAttack, 2, 0.9f);
	}

	public void StopFollowPlayer(){
		IsFollow = false;
		ChangeAnimation (1);

		// Between now and ReturnHome, both flags are false, so a trigger hit in this half second
		// can start a new chase.
		Invoke ("ReturnHome", 0.5f);
	}

	public void StopPlayer(){
		IsFollow = false;
		IsReturnHome = false;
	}

	public void ReturnHome(){
		if (IsReturnHome)
			return;
		IsReturnHome = true;
		DestenationPos = HomeDestination.localPosition;
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			// A player entering during the return trip is ignored.
			if (!IsReturnHome && !IsFollow) {
				FollowPlayer ();
			}
		}
	}

	void ChangeAnimation(int num){
		Anim.SetInteger ("animer", num);
	}

	/// <summary>
	/// IsLook is left as it was, so the next chase may skip the turn.
	/// </summary>
	public void ResetPosition(){
		DestenationPos = HomeDestination.localPosition;
		transform.localPosition = DestenationPos;
		ChangeAnimation (1);
		IsFollow=false;
		IsReturnHome=false;
	}




}
