/*
 * Handles the player's net swing and dizzy state. Hit starts a 1.1 s swing, and Update moves the
 * net collider into place between 0.35 s and 1 s. MakeDizzy sends the current level's enemy after
 * the player and fades the game loop. Each tap adds 0.4 s toward a 4 s limit, so tapping ends
 * dizziness sooner. RemoveDizzy restores sound and collider size and calls the enemy off.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerActions : MonoBehaviour {
	public bool isHitting, IsDizzy;
	public AudioClip AudioClip_Hit, AudioClip_Catch, AudioClip_Dizzy, AudioClip_Tap,AudioClip_Tired;
	public GardnerController GardnerScript, ForesterScript,BearScript;
	public CrocodileController CrocodileScript;
	private GameObject Net;
	private PlayerMovement PlayerMovementScript;
	private float timer;
	private SphereCollider col;
	private Animator anim;
	private GameManager GMScript;
	// Use this for initialization
	public GameObject TapHintObj;
	private GameObject DizzyParticleObj;
	private Tweener LastTweenPlayed;
	private CapsuleCollider MyCollider;
	void Start () {
		DizzyParticleObj = transform.Find ("DizzyParticle").gameObject;
		PlayerMovementScript = GetComponent <PlayerMovement> ();
		anim = transform.Find ("Character").GetComponent<Animator> ();
		Net = transform.Find ("NetCollider").gameObject;
		col = Net.GetComponent <SphereCollider> ();
		GMScript = GameMangerFinder.GMScript;
		MyCollider = GetComponent <CapsuleCollider> ();
	}

	// Update is called once per frame
	void Update () {
		if (GameManager.CurrentGameState != GameManager.GameState.InGame) {
			// Outside InGame the net is parked below the player.
			Net.transform.localPosition = new Vector3 (0,-6,0);
			return;
		}
		if (isHitting) {

			timer += Time.deltaTime;
			if (timer >= 0.35f && timer <= 1) {
				Net.transform.localPosition = new Vector3 (0,1,0.75f);
				col.radius = 0.8f;
			} else
			if (timer >= 1.1f) {
				anim.SetBool ("IsCatch",false);
				Net.transform.localPosition = new Vector3 (0,-6,0);
				isHitting = false;
				timer = 0;
				// A near-zero radius keeps the parked net from catching anything.
				col.radius = 0.001f;
			}
		}else
		if (IsDizzy) {
			
			if(Input.GetMouseButtonDown(0))
			{
				timer+=0.4f;
				// Pitch follows timer/1.8: 1.8 s gives 1, and 3.6 s gives 2.
				SoundManager.Instance.ChangePitch(1,timer/1.8f);
				SoundManager.Instance.PlaySound(AudioClip_Tap,1,0.8f);
			}
				timer += Time.deltaTime;
				if (timer >= 4) {
					timer = 0;
					RemoveDizzy ();
				}
		}
			
	}

	public void Hit(){
		if (GameManager.CurrentGameState != GameManager.GameState.InGame)
			return;

		if (!isHitting && !IsDizzy) {
			// Range returns 0 to 9, so only 8 or 9 pass, a 20% chance.
			if(Random.Range(0,10) > 7)
			{SoundManager.Instance.PlaySound (AudioClip_Tired, 3, 0.8f);}
			SoundManager.Instance.PlaySound (AudioClip_Hit, 1, 0.8f);
			anim.SetBool ("IsCatch",true);
			PlayerMovementScript.StopPlayer ();
			isHitting = true;
		}
	}

	public void MakeDizzy(bool Follow)
	{
		if (GameManager.CurrentGameState != GameManager.GameState.InGame)
			return;
		if (!IsDizzy) {
			SoundManager.Instance.PlaySound(AudioClip_Dizzy,3,0.8f);
			LastTweenPlayed = GeneralAudioManager.Instance.StopGameLoop (0.2f);;
			DizzyParticleObj.SetActive (true);
			TapHintObj.SetActive (true);
			// A larger collider while dizzy, 0.47 against the 0.35 restored later.
			MyCollider.radius = 0.47f;
			timer = 0;
			switch(GMScript.LevelNum)
			{
			case 1: GardnerScript.FollowPlayer ();break;
			case 2: ForesterScript.FollowPlayer ();break;
			case 3: BearScript.FollowPlayer ();break;
			case 4:CrocodileScript.FollowPlayer ();break;
			}
			IsDizzy = true;
			anim.SetBool ("IsDizzy",true);
		}
	}

	private void StopGardnerFollow()
	{
		switch(GMScript.LevelNum)
		{
		case 1: GardnerScript.StopFollowPlayer ();break;
		case 2: ForesterScript.StopFollowPlayer ();break;
		case 3: BearScript.StopFollowPlayer ();break;
		case 4:CrocodileScript.StopFollowPlayer ();break;
		}
	}

	public void RemoveDizzy()
	{
		if(IsDizzy)
		{
			MyCollider.radius = 0.35f;
			DizzyParticleObj.SetActive (false);
			SoundManager.Instance.ChangePitch (1, 1);
			SoundManager.Instance.StopAudSrc (3);
			// The game loop comes back only while in InGame.
			if (GameManager.CurrentGameState == GameManager.GameState.InGame)
				LastTweenPlayed = GeneralAudioManager.Instance.RestoreGameLoop (0.2f);
			TapHintObj.SetActive (false);
			IsDizzy = false;
			anim.SetBool ("IsDizzy",false);
			anim.SetFloat ("Speed",1);
			StopGardnerFollow ();
		}
	}

	/// <summary>
	/// Clears flags and animator bools only, leaving sound, collider and enemy untouched.
	/// </summary>
	public void Reset(){
		IsDizzy = false;
		anim.SetBool ("IsDizzy",false);
		isHitting = false;
		anim.SetBool ("IsCatch",false);
	}

	/// <summary>
	/// Maps a clip name to a sound on a fixed channel. Unknown names and calls outside InGame do
	/// nothing.
	/// </summary>
	public void PlaySound(string clipName)
	{
		if (GameManager.CurrentGameState != GameManager.GameState.InGame)
			return;
		switch (clipName) {
		case "Hit":SoundManager.Instance.PlaySound (AudioClip_Hit, 1, 0.9f);
			break;
		case "CatchButterFly" : SoundManager.Instance.PlaySound (AudioClip_Catch, 2, 0.9f);
			break;
		case "Dizzy" : SoundManager.Instance.PlaySound (AudioClip_Dizzy, 3, 0.9f);
			break;
		case "Tired":SoundManager.Instance.PlaySound (AudioClip_Tired, 3, 0.9f);
			break;
		}
	}
}
