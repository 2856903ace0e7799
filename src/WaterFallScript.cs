/*
 * Handles one waterfall stream's trigger. Entering stops the player, pulls them halfway toward the
 * stream and tells the parent RandomizeWaterFall to halt its puddle. Each unpaused physics step
 * then fills the bucket, or empties it if the stream is poisoned. Leaving, or the stream being
 * disabled, undoes most of this and restores player speed 5, and leaving also disables the
 * collider.
 */
using UnityEngine;

public class WaterFallScript : MonoBehaviour {
		public bool PlayerIn;
		public bool isPoisoned;
		
		public float curve;

		public AudioClip FillingWater;
		public AudioClip WaterOnFloor;
		
		public GameObject Controller;
		public GameObject Player;


		private BrainFreezePlayerMovment BFPMScript;
	// Use this for initialization
	void Start () {

        GeneralAudioManager.Instance.AddGameAudioSource(GetComponent<AudioSource>());
        PlayerIn = false;
				curve = 25;

				BFPMScript = Player.GetComponent<BrainFreezePlayerMovment> ();
		}

		void OnEnable (){
				GetComponent<SphereCollider> ().enabled = true;
				GetComponent<AudioSource> ().clip = WaterOnFloor;
				GetComponent<AudioSource>().Play ();
		}
	
	void FixedUpdate () {
        if (!Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().isPaused)
        {
            // Each step adds 0.0003 to one place: to the level's water while the player is out and
            // the stream is clean, to the bucket while it is under 0.1, or to the level once the
            // bucket is full. A poisoned stream instead empties the bucket on every step the
            // player stays in it. Filling from empty takes about 334 steps, near 6.7 s at 0.02 s
            // per step.
            if (!PlayerIn)
            {
                if (!isPoisoned)
                    Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().LevelWaterAmount += .0003f;
                

            }
            else
                if (isPoisoned)
                Player.GetComponent<BrainFreezePlayer>().DropWater();
            else
                if (Player.GetComponent<BrainFreezePlayer>().Bucket < .1f)
                Player.GetComponent<BrainFreezePlayer>().Bucket += .0003f;
            else
                Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().LevelWaterAmount += .0003f;
        }

		}

	void OnTriggerEnter (Collider Other)
	{
		
		if (Other.tag == "Player") {
			PlayerIn = true;
			GetComponent<AudioSource>().clip = FillingWater;
			GetComponent<AudioSource>().Play ();
			transform.parent.gameObject.GetComponent<RandomizeWaterFall>().isIn = true;
			Player.GetComponent<BrainFreezePlayerMovment> ().speed = 0;
			Player.GetComponent<BrainFreezePlayerMovment> ().Hit = true;
			Player.GetComponent<BrainFreezePlayerMovment> ().CollectWater (true);
			Player.GetComponent<BrainFreezePlayer>().BucketMod.SetActive(true);
			Player.GetComponent<BrainFreezePlayer> ().WaterPartcle.SetActive (true);
			// Moves the player halfway toward the stream on x and z: a player at x 4 with the
			// stream at x 0 ends at x 2.
			Player.transform.position = new Vector3((transform.position.x + Player.transform.position.x)/2f,
			                                        Player.transform.position.y,
			                                        (transform.position.z + Player.transform.position.z)/2f);
		}

	}
	
	void OnTriggerExit (Collider Other)
	{
		
		if (Other.tag == "Player") {
			// The stream cannot be entered again until it appears again and OnEnable re-enables its
			// collider.
			GetComponent<SphereCollider>().enabled =false;
			PlayerIn = false;
			GetComponent<AudioSource>().clip = WaterOnFloor;
			GetComponent<AudioSource>().Play ();
			transform.parent.gameObject.GetComponent<RandomizeWaterFall>().isIn = false;
			Player.GetComponent<BrainFreezePlayerMovment> ().CollectWater (false);
			Player.GetComponent<BrainFreezePlayerMovment> ().speed = 5;
			Player.GetComponent<BrainFreezePlayer> ().WaterPartcle.SetActive (false);
		}
		
	}
	
	/// <summary>
	/// Repeats the exit cleanup so that a stream switched off with the player inside does not leave
	/// them stopped.
	/// </summary>
	void OnDisable (){
		GetComponent<SphereCollider>().enabled = false;
		transform.parent.gameObject.GetComponent<RandomizeWaterFall>().isIn = false;
		Player.GetComponent<BrainFreezePlayerMovment> ().speed = 5;
		PlayerIn = false;
				Player.GetComponent<BrainFreezePlayerMovment> ().CollectWater (false);
				Player.GetComponent<BrainFreezePlayer> ().WaterPartcle.SetActive (false);
		
	}

}
