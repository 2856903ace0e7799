/*
 * Collects the player's bucket into a fountain. Contact with a non-empty bucket plays a pour sound
 * unless SFX are muted, spawns a splash and a floating score label, raises WaterAmount by the
 * bucket, adds points and calls AddWater. Every player contact stops the player. FixedUpdate
 * copies WaterAmount into the water object's local height, so the level follows each deposit.
 */
using UnityEngine;

public class FountainScript : MonoBehaviour {

	public Vector3 WaterPos;
	public float WaterAmount;
	public float score;

	public GameObject ScorePrefab;

	public GameObject Water;
	public GameObject Player;
	public GameObject SplashPrefab;

	public AudioClip PourWater;
	

	Vector3 SplashPosition;

	// Use this for initialization
	void Start () {
        GeneralAudioManager.Instance.AddGameAudioSource(GetComponent<AudioSource>());

        score = 0;
        WaterAmount = -0.9f;
		WaterPos = new Vector3 (Water.transform.localPosition.x, WaterAmount, Water.transform.localPosition.z);
	}
	
	void FixedUpdate () {
		WaterPos.y = WaterAmount;
		Water.transform.localPosition = WaterPos;
	}

	void OnTriggerEnter (Collider Other)
	{
		if (Other.tag == "Player") {
			if(Player.GetComponent<BrainFreezePlayer>().Bucket * 678 > 0)
			{
                if (!GeneralAudioManager.Instance.IsSFXMuted)
                {
                    GetComponent<AudioSource>().clip = PourWater;
                    GetComponent<AudioSource>().Play();
                }
                SplashPosition = (Player.transform.position + transform.position) / 1.9f + new Vector3 (0, 1, 0);
				
				GameObject Splash = (GameObject)Instantiate (SplashPrefab, SplashPosition, Quaternion.identity);
				
				WaterAmount += Player.GetComponent<BrainFreezePlayer>().Bucket;
				// The bucket times 678, rounded down to a multiple of 10: a 0.1 bucket gives 67.8,
				// minus 67.8 % 10 = 7.8, which leaves 60 points.
				score += Player.GetComponent<BrainFreezePlayer>().Bucket * 678 - Player.GetComponent<BrainFreezePlayer>().Bucket * 678 % 10;
				Player.GetComponent<BrainFreezePlayerMovment> ().speed = 0;
				Player.GetComponent<BrainFreezePlayerMovment> ().Hit = true;
				
				GameObject Score = (GameObject)Instantiate (ScorePrefab, new Vector3 (transform.position.x, transform.position.y+2, transform.position.z+1), Quaternion.identity);
				Score.transform.parent = transform;
				Score.GetComponent<TextMesh>().text = "+ "+((int)(Player.GetComponent<BrainFreezePlayer>().Bucket * 678 - Player.GetComponent<BrainFreezePlayer>().Bucket * 678 % 10)).ToString();
				Player.GetComponent<BrainFreezePlayer>().AddWater();
			}
			Player.GetComponent<BrainFreezePlayerMovment> ().speed = 0;
			Player.GetComponent<BrainFreezePlayerMovment> ().Hit = true;
		}
		else
			if (Other.tag == "Enemy") {
			// The force is the enemy's world position plus (15, 0, 15), times 5, so its direction
			// depends on where the enemy stands, not on the fountain.
			Other.GetComponent<Rigidbody> ().AddForce((Other.transform.position+new Vector3(15,0,15))* 5);
			}
	}

}
