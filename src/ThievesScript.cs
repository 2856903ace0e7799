/*
 * Runs a thief that chases the player while active, makes them drop their water on contact, then
 * walks back to startLocation, resets and deactivates. It shares claim state with the player's
 * movement component through thiefTargeted, thiefIsCoted and ActiveThief. It takes the claim while
 * enabled and releases it in ResetAll. Freezing halts it and adds up gun strength until Freeze
 * leaves an ice block and resets it.
 */
using UnityEngine;
using System.Collections;

public class ThievesScript : MonoBehaviour {

	public GameObject Player;
	public GameObject Ice;
	public GameObject IceEffict;
	
	public AudioClip ThiefAttack;

	public AudioClip GirlAttacked;
	public AudioClip DogAttack;
	public AudioClip ManAttacked;
	
	
	public float FreezScale;
	public bool isFreezed;
	public bool FinishJob;
	public bool Coted;

	public bool EnterArea;

	public int speed = 6;
	/// <summary>
	/// Multiplies the chase step and the animation choice. Freezing and Pause set it to 0;
	/// removeFreezing and unpausing set it to 1.
	/// </summary>
	int pauseScale = 1;

	public Vector3 startLocation;

	bool sign;
	bool Gate;
	bool isPaused;

	Animator anim;
	// Use this for initialization
	void Start () {


        GeneralAudioManager.Instance.AddGameAudioSource(GetComponent<AudioSource>());
        anim = GetComponent<Animator>();
		Coted = false;
		FreezScale = 0;
		speed = 6;
		isFreezed = false;
		FinishJob = false;
		Coted = false;
		}

	void FixedUpdate () {
		// Velocity is zeroed every step so collisions leave no drift; all motion comes from
		// MovePosition.
		GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
        if (!isPaused) { 
		// Picks the animation from speed times pauseScale: 1 is injured and 2 is walk. Anything
		// else clears both, as with the default 6 times 1 or any value times 0.
		if(speed * pauseScale == 1)
		{
			anim.SetBool("injured",true);
			anim.SetBool("walk",false);

		}else if(speed * pauseScale == 2)
		{
			anim.SetBool("injured",false);
			anim.SetBool("walk",true);
		}else
		{
			anim.SetBool("injured",false);
			anim.SetBool("walk",false);
		}
		// While enabled, this thief claims the player's target slot if it is free. It also takes
		// the slot over when thiefIsCoted is set and this thief is not Coted, clearing that flag.
		if ((sign) && (!Player.GetComponent<BrainFreezePlayerMovment> ().thiefTargeted)) {
			Player.GetComponent<BrainFreezePlayerMovment> ().thiefTargeted = true;

			Player.GetComponent<BrainFreezePlayerMovment> ().ActiveThief = gameObject;
				} else if ((sign) && (Player.GetComponent<BrainFreezePlayerMovment> ().thiefIsCoted) && (!Coted)) {
							Player.GetComponent<BrainFreezePlayerMovment> ().thiefIsCoted = Coted;
							Player.GetComponent<BrainFreezePlayerMovment> ().thiefTargeted = true;

							Player.GetComponent<BrainFreezePlayerMovment> ().ActiveThief = gameObject;
				}
				// A thief frozen solid skips movement and animator speed changes until ResetAll
				// clears isFreezed.
				if (isFreezed == false)
				{
					if (speed*pauseScale <= 0)
						GetComponent<Animator>().speed = 0;
					else
						GetComponent<Animator>().speed = 1;

					if(!FinishJob)
						FolowPlayer ();
					else
						GetBack ();
				}
        }
	}
	
	void FolowPlayer ()
	{
		// The step scales by pauseScale, so a thief being frozen stops. For example, speed 6 with
		// a 0.02 s step moves 0.12 units.
		GetComponent<Rigidbody>().MovePosition (Vector3.MoveTowards (transform.position, Player.transform.position, pauseScale * speed * Time.deltaTime));
		transform.LookAt (Player.transform);
	}
	void GetBack ()
	{
		// Unlike the chase, this step ignores pauseScale, so a thief hit by the gun while
		// retreating keeps going back.
		GetComponent<Rigidbody>().MovePosition (Vector3.MoveTowards (transform.position, startLocation, speed * Time.deltaTime));
		transform.LookAt (startLocation);
		
		if((Mathf.Abs(startLocation.x - transform.position.x)<2) && Mathf.Abs(startLocation.z - transform.position.z) < 2)
        {
						ResetAll ();
						gameObject.SetActive (false);
				}
				
	}
	public void Freeze ()
	{
		isFreezed = true;
		// The local Ice shadows the prefab field. The copy is parented to the thief's parent, so
		// it stays after ResetAll deactivates the thief.
		GameObject Ice = (GameObject)Instantiate (this.Ice, transform.position, Quaternion.identity);
		Ice.transform.parent = transform.parent.transform;
		GameObject Effict = (GameObject)Instantiate (IceEffict, transform.position, Quaternion.identity);
		Player.GetComponent<BrainFreezePlayerMovment> ().FreezesCount++;
		ResetAll();
	}

	public void Freezing (float GunStringth)
	{

        if (!isPaused)
        {
            pauseScale = 0;
            GetComponent<Animator>().speed = 0;
            // FreezScale only resets in ResetAll, so hits add up across bursts: at 0.01 per call,
            // the third call reaches 0.03 and freezes the thief.
            FreezScale += GunStringth;
            GameObject Effict = (GameObject)Instantiate(IceEffict, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), Quaternion.identity);
            if ((FreezScale) >= 0.025f)
            {
                Freeze();
            }
        }
	}

	public void removeFreezing ()
	{
        if (!isPaused)
        {
            pauseScale = 1;
            GetComponent<Animator>().speed = 1;
        }
	}
    public void Pause(bool pause)
    {



        if (pause)
        {
            isPaused = true;
            pauseScale = 0;
            GetComponent<Animator>().speed = 0;
            if (!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().Pause();
                GetComponent<AudioSource>().volume = 0;
            }
        }
        else
        {
            isPaused = false;
            pauseScale = 1;
            GetComponent<Animator>().speed = 1;

            if (!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().UnPause();
                GetComponent<AudioSource>().volume = 0.7f;
            }

        }
    }

    public void ResetAll ()
	{
		FreezScale =0;
		// Teleports to the start and deactivates. OnEnable must run again to set sign before the
		// thief can claim the player.
		transform.position = startLocation;
		speed = 6;
		isFreezed = false;
		FinishJob = false;
		Coted = false;
		gameObject.SetActive(false);
		Player.GetComponent<BrainFreezePlayerMovment> ().thiefIsCoted = false;
		Player.GetComponent<BrainFreezePlayerMovment> ().thiefTargeted = false;
		Player.GetComponent<BrainFreezePlayerMovment> ().ActiveThief = null;
		sign = false;
		}
	
	void OnTriggerEnter (Collider other){
		if (other.tag == "Player") {
			// Touching the player ends the chase: FinishJob switches FixedUpdate to GetBack.
			Player.GetComponent<BrainFreezePlayer> ().DropWater ();
			FinishJob = true;
			StartCoroutine (PlayAttackSounds ());
		} else if (other.tag == "Dog") {
			// Contact with a dog that is not dizzy sets the player's thiefIsCoted flag.
			if (!other.GetComponent<DogScript> ().isDizzy)
				Player.GetComponent<BrainFreezePlayerMovment> ().thiefIsCoted = true;
		} else if (other.tag == "EndLevel") {
			ToggleArea ();
		}
		}

	void OnTriggerExit (Collider other){
		if (other.tag == "Dog") {
			StopCoroutine (PlayDogSounds ());
			if (other.GetComponent<DogScript> ().CatchOne && !other.GetComponent<DogScript> ().isDizzy) {
				other.GetComponent<DogScript> ().ResetAll ();
				Coted = false;
			}
		}
		}

	void ToggleArea ()
	{
		EnterArea = !EnterArea;
	}

	void OnCollisionEnter (Collision other)
	{
		Debug.Log ("Col Name" +other.gameObject.name);
	}
	
	void OnEnable (){
		sign = true;
		GetComponent<AudioSource> ().clip = ThiefAttack;
		GetComponent<AudioSource> ().Play ();
		}

	IEnumerator PlayAttackSounds ()
	{
		GetComponent<AudioSource> ().clip = ThiefAttack;
		GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.5f);
		GetComponent<AudioSource> ().clip = GirlAttacked;
		GetComponent<AudioSource> ().Play ();
	}

	IEnumerator PlayDogSounds ()
	{
		if (!Gate) {
			Gate = true;
			GetComponent<AudioSource> ().clip = DogAttack;
			GetComponent<AudioSource> ().Play ();
			yield return new WaitForSeconds (0.3f);
			GetComponent<AudioSource> ().clip = ManAttacked;
			GetComponent<AudioSource> ().Play ();
			yield return new WaitForSeconds (0.5f);
			Gate = false;
			StartCoroutine (PlayDogSounds ());
		}
	}
}
