/*
 * Drives the in-game player. A quick swipe calls PlayerActions.Hit, and a tap on the "Floor" layer
 * sets a destination that the Rigidbody walks toward while turning to face it. LateUpdate runs
 * only in the InGame state, stops the player on a two-finger touch, and ignores taps while the
 * player is dizzy or hitting. The run sound on audio source 3 plays from a tap until arrival.
 * StopPlayer and ChangeDesiredPosition cancel the destination, and touching an "EnvironmentBlock"
 * stops the player.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PlayerMovement: MonoBehaviour
{
	Vector3 FirstPos;
	Vector3 DesiredPos;
	Quaternion toRotation;
	int floorMask;
	float camRayLength = 5000f;                
	Animator anim;
	bool Moving;
	Rigidbody rb;
	PlayerActions PlayerActionsScript;
	int       MouseTaps;
	float      MouseTapsTimer;
	float      Timer;
	Vector3    LerpPosition = Vector3.one;
	bool         IsRunSoundPlaying;
	public AudioClip RunAudio;
	GameManager GMScript;
	void Start () 
	{
		GMScript              = GameMangerFinder.GMScript;
		FirstPos              = this.transform.localPosition;
		floorMask             = LayerMask.GetMask ("Floor");
		rb                    = GetComponent<Rigidbody> ();
		PlayerActionsScript   = GetComponent <PlayerActions>();
		// Requires a child named "Character" carrying the Animator.
		anim                  = this.transform.Find ("Character").GetComponent<Animator> ();

		DesiredPos = FirstPos;
		toRotation = Quaternion.identity;
		LerpPosition = Vector3.zero;
	}

	bool       IsTouchDown;
	bool       IsSwipe;
	/// <summary>
	/// A swipe must travel more than 50 screen pixels and faster than 300 pixels per second.
	/// </summary>
	private const float mMinSwipeDist = 50.0f;
	private const float mMinVelocity = 300.0f;
	Vector3    mStartPosition;
	float      mSwipeStartTime;

	void LateUpdate () 
	{
        if (GameManager.CurrentGameState != GameManager.GameState.InGame)
        {
            return;
        }

		// Two or more touches stop the player and skip the rest of the frame.
		if (Input.touchCount >= 2) 
		{
			StopPlayer ();
			return;
		}

		if (Input.GetMouseButtonDown (0)) 
		{
			IsSwipe = false;
			mStartPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
			mSwipeStartTime = Time.time;   
			IsTouchDown = true;
		}

		if (Input.GetMouseButtonUp (0)) 
		{
			if (IsTouchDown == true) 
			{
				float duration = Time.time - mSwipeStartTime;

				Vector3 endPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
				Vector3 swipe = endPos - mStartPosition;
				// Example: 200 pixels in 0.25 seconds gives 800 per second, above both thresholds,
				// so it is a swipe.
				float velocity = swipe.magnitude / duration;
				if (velocity > mMinVelocity &&
					swipe.magnitude > mMinSwipeDist) {
					// It's a swipe 
					IsSwipe = true;
					PlayerActionsScript.Hit ();
					anim.SetFloat ("Speed", 0);
					// Returning here skips the tap handling below, so a swipe's release never sets
					// a destination.
					return;
				}
			} 
			else 
			{
			}
			IsTouchDown = false;
		}



		// While dizzy or hitting, the player neither takes new taps nor steps or turns.
		if (PlayerActionsScript.IsDizzy == false && PlayerActionsScript.isHitting == false) 
		{
			// Taps act on release; the swipe start values are also reset here.
			if (Input.GetMouseButtonUp (0)) 
			{
				IsSwipe = false;
				mStartPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
				mSwipeStartTime = Time.time;  
				IsTouchDown = true;

				Ray camRay = Camera.main.ScreenPointToRay (Input.mousePosition);

				RaycastHit floorHit;
				if (EventSystem.current.IsPointerOverGameObject (0) == false && EventSystem.current.IsPointerOverGameObject () == false
				    && (Physics.Raycast (camRay, out floorHit, camRayLength, floorMask)))
				{
					if (Moving == false) 
					{
						Moving = true;
						rb.useGravity = true;
						rb.isKinematic = false;
					}
					anim.SetFloat ("Speed", 1);

					if (IsRunSoundPlaying == false) 
					{
						IsRunSoundPlaying = true;
						SoundManager.Instance.PlaySound(RunAudio , 3 , .9f);
					}
					DesiredPos = floorHit.point;
					Vector3 playerToMouse = floorHit.point - transform.position;
					playerToMouse.y = 0;
					Quaternion newRotatation = Quaternion.LookRotation (playerToMouse);
					toRotation = newRotatation;
				} 
				else 
				{
				}

			} 




			if (Moving == true && !float.IsNaN (DesiredPos.x) && !float.IsNaN (DesiredPos.y) && !float.IsNaN (DesiredPos.z)) 
			{
				float speed = 1 * Time.deltaTime;
				LerpPosition = Vector3.MoveTowards (transform.position, DesiredPos, speed);
				// Arrival counts once both x and z are within 0.025 of the destination; height is
				// ignored.
				if (Mathf.Abs (DesiredPos.x - transform.position.x) > 0.025f ||
				    Mathf.Abs (DesiredPos.z - transform.position.z) > 0.025f) 
				{
					rb.MovePosition (LerpPosition);
				}
				else 
				{
					// Arriving stops the run sound; clearing the flag lets the next tap start it again.
					if (IsRunSoundPlaying == true)
						SoundManager.Instance.StopAudSrc (3);
					IsRunSoundPlaying = false;
					anim.SetFloat ("Speed", 0);
				}
			}



			if (!float.IsNaN (toRotation.x) && !float.IsNaN (toRotation.y) && !float.IsNaN (toRotation.z)) 
			{
				transform.rotation = Quaternion.Lerp (transform.rotation, toRotation, 6 * Time.deltaTime);
			}
		}
	}

	public void StopPlayer () 
	{
		// Zeroing velocity keeps physics from carrying the body past the new destination.
		rb.velocity = Vector3.zero;
		DesiredPos = transform.position;
		anim.SetFloat ("Speed", 0);
	}

	public void ChangeDesiredPosition () 
	{
		rb.velocity = Vector3.zero;
		DesiredPos = transform.position;
	}

	void OnCollisionEnter (Collision other)
	{
		// Touching an environment block cancels the destination so the player does not keep
		// pushing into it.
		if (other.gameObject.tag == "EnvironmentBlock") 
		{
			StopPlayer ();
		}
	}
}
