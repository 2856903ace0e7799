/*
 * Moves an enemy between its home point and the spot where the player stood when the chase began.
 * The enemy turns toward its target first and only moves once it faces within 35 degrees.
 * FollowPlayer and ReturnHome set the destination and the flags that Update reads. Reaching the
 * player clears dizziness and sends the enemy home after 0.5 s. type selects the Animator and the
 * way animation states are set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GardnerController : MonoBehaviour {
	private enum AnimationState { Idle, Run, Attack}
	public PlayerActions PlayerActionsScript;
	public bool IsFollow, IsReturnHome;
	public Vector3 DestenationPos;
	private Animator Anim;
	private Animation AnimLegacy;
	public Transform HomeDestination;
	private bool IsLook;
	private Vector3 LerpPosition;
	public int type;
	private GameManager GMScript;
	public AudioClip AttackAudio;

	// Use this for initialization
	void Start () {
		// Types 1 and 2 use the child GardAvatar's Animator. Types 3 and 4 use their own.
		switch(type)
		{
		case 1: 
		case 2: Anim = transform.Find ("GardAvatar").GetComponent <Animator> (); break;
		case 3: 
		case 4: Anim = GetComponent <Animator> (); break;
		}
		GMScript = GameMangerFinder.GMScript;
		// Starts with home as the destination.
		ReturnHome ();
		Anim.SetInteger ("State",0);
	}

	// Update is called once per frame
	void Update () {
		if (GameManager.CurrentGameState != GameManager.GameState.InGame) {
			
			return;
		}
		Vector3 relativePos = DestenationPos - transform.localPosition; 
		// Zeroing y keeps the turn around the vertical axis only. The check below skips
		// LookRotation on a zero vector, which has no direction.
		relativePos.y = 0;
		Quaternion lookRotation = Quaternion.identity;
		if(relativePos != Vector3.zero)
			lookRotation = Quaternion.LookRotation(relativePos);
		if (IsFollow) {
			transform.rotation = Quaternion.Lerp (transform.rotation, lookRotation, 2.9f*Time.deltaTime);

			// IsLook latches once the enemy faces the target, so it moves only after turning.
			if(!IsLook){
			if(Quaternion.Angle(transform.rotation,lookRotation) < 35)
			{
				ChangeAnimation(AnimationState.Run);
			}
				if(Quaternion.Angle(transform.rotation,lookRotation) < 35)
					IsLook = true;
			}
			if (IsLook) {

					// Reaching within 0.07 on both x and z counts as arrival. The attack
					// plays inside 0.4 on both axes.
					if(Mathf.Abs(DestenationPos.x-transform.localPosition.x) > 0.07f || Mathf.Abs(DestenationPos.z-transform.localPosition.z) > 0.07f)
					{
						if(Mathf.Abs(DestenationPos.x-transform.localPosition.x) < 0.4f)
						{
							if(Mathf.Abs(DestenationPos.z-transform.localPosition.z) < 0.4f)
							{
								SoundManager.Instance.PlaySound(AttackAudio,2,0.8f);
								ChangeAnimation(AnimationState.Attack);
							}else
							ChangeAnimation(AnimationState.Run);
						}else
						ChangeAnimation(AnimationState.Run);
						// Moves 1 unit per second. MoveTowards never passes the destination.
						float step = 1f*Time.deltaTime;
						LerpPosition = Vector3.MoveTowards(transform.localPosition,DestenationPos,step);
						ChangePosition(LerpPosition);
					}else{ 
						// On arrival the enemy clears the player's dizziness and goes idle, unless
						// it is type 3. StopFollowPlayer then schedules the return home.
						PlayerActionsScript.RemoveDizzy();
						if(type!=3)
						ChangeAnimation(AnimationState.Idle);
					IsLook = false;
					StopFollowPlayer();
					}
					
			}
		}else
		if (IsReturnHome) {
			transform.rotation = Quaternion.Lerp (transform.rotation, lookRotation, 2.9f*Time.deltaTime);
			if(!IsLook){
				if(Quaternion.Angle(transform.rotation,lookRotation) < 35)
				{
					ChangeAnimation(AnimationState.Run);
				}
				if(Quaternion.Angle(transform.rotation,lookRotation) < 35)
					IsLook = true;
			}
			if (IsLook) {
				// Walking continues only while both axes are more than 0.09 off. For example, x
				// off by 2 and z off by 0.05 already counts as home.
				if(Mathf.Abs(DestenationPos.x-transform.localPosition.x) >0.09f)
				{
					if(Mathf.Abs(DestenationPos.z-transform.localPosition.z) >0.09f)
					{
						ChangeAnimation(AnimationState.Run);
						float step = 1f*Time.deltaTime;
						LerpPosition = Vector3.MoveTowards(transform.localPosition,DestenationPos,step);
						ChangePosition(LerpPosition);
					}else{
						ChangeAnimation(AnimationState.Idle);
						// With both flags cleared, Update does nothing until FollowPlayer or
						// ReturnHome is called.
						StopPlayer();
					}
				}else{ChangeAnimation(AnimationState.Idle);
					StopPlayer();
				}
			}
				
		}
	}

	private void ChangePosition(Vector3 newPos)
	{
		transform.localPosition = newPos;
	}

	public void FollowPlayer()
	{
		if (IsFollow)
			return;
		IsLook = false;
		IsFollow = true;
		IsReturnHome = false;
		// The player's position is captured once, so the enemy heads to that spot rather than
		// tracking the player.
		DestenationPos = PlayerActionsScript.gameObject.transform.localPosition;
		SoundManager.Instance.PlaySound (AttackAudio, 2, 0.8f);
	}

	public void StopFollowPlayer(){
		IsFollow = false; IsReturnHome = false; IsLook = false;
		ChangeAnimation(AnimationState.Idle);
		// Stays idle for 0.5 s before heading home.
		Invoke ("ReturnHome",0.5f);
	}

	public void StopPlayer()
	{
		IsFollow = false;
		IsReturnHome = false;
	}

	public void ReturnHome(){
		if (IsReturnHome)
			return;
		IsReturnHome = true;
		DestenationPos = HomeDestination.localPosition;
	}

	private void OnTriggerEnter(Collider other)
	{
		// A new chase starts only while the enemy is neither chasing nor returning.
		if (other.gameObject.tag == "Player" && !IsReturnHome && !IsFollow) {

			FollowPlayer ();
		}
	}

	/// <summary>
	/// Types 1 and 2 drive a Speed float, where Attack looks like Run. Type 3 sets State to 0, 1 or
	/// 2. Type 4 has no case here.
	/// </summary>
	private void ChangeAnimation(AnimationState state)
	{
		
		switch(type)
		{
		case 1: 
		case 2: 
			if (state == AnimationState.Run || state == AnimationState.Attack) {
				Anim.SetFloat ("Speed",1);
			}else
			if(state == AnimationState.Idle)
				Anim.SetFloat ("Speed",0);
			break;
		case 3: 
			if (state == AnimationState.Run)
				Anim.SetInteger ("State",1);
			else
			if (state == AnimationState.Idle)
				Anim.SetInteger ("State",0);
			else
			if (state == AnimationState.Attack) {
				Anim.SetInteger ("State",2);
			}
			break;
		}
	}

	/// <summary>
	/// Teleports home, goes idle and clears both flags, so the enemy stays put until the next call.
	/// </summary>
	public void ResetPosition()
	{
		DestenationPos = HomeDestination.localPosition;
		transform.localPosition = DestenationPos;
		ChangeAnimation(AnimationState.Idle);
		IsFollow = false;
		IsReturnHome = false;
	}
}
