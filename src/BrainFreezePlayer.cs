/*
 * Holds the amount the player carries in Bucket and mirrors it onto
 * BrainFreezePlayerMovment.Carrying and the BucketMod visual on every physics tick; the game
 * controller reports Bucket * 10 as a health percentage. DropWater empties a non-empty bucket and
 * spawns a splash and a poisoned-water object above the player.
 */
using UnityEngine;




public class BrainFreezePlayer : MonoBehaviour 

{

	public float Bucket;

	public int Bones;



	public GameObject BucketMod;



	public GameObject WaterPartcle;

	public GameObject SplashPrefab;

	public GameObject PoisondWater;

	public AudioClip LoosWater;



	// Use this for initialization

	void Start () 

	{

		Bucket = 0f;



		// Takes SplashPrefab from the movement component, replacing any value set in the
		// inspector.
		SplashPrefab = GetComponent<BrainFreezePlayerMovment>().SplashPrefab;

	}



	// Update is called once per frame

	void FixedUpdate () 

	{

		// Any zero or negative Bucket is forced back to 0, so the check in DropWater only needs
		// Bucket > 0.
		if (Bucket > 0f) 

		{

			GetComponent<BrainFreezePlayerMovment> ().Carrying = true;

			GetComponent<BrainFreezePlayer> ().BucketMod.SetActive (true);

		} 

		else 

		{

			Bucket = 0f;

			GetComponent<BrainFreezePlayerMovment> ().Carrying = false;

			GetComponent<BrainFreezePlayer> ().BucketMod.SetActive (false);

		}







	}





	public void DropWater()

	{

		if(Bucket > 0f)

		{
			GameObject SplashClone = (GameObject)Instantiate(SplashPrefab, new Vector3( transform.position.x, transform.position.y + 1f, transform.position.z), Quaternion.identity);
			GameObject PoisondWaterClone = (GameObject)Instantiate(PoisondWater, new Vector3( transform.position.x, transform.position.y + 3f, transform.position.z), Quaternion.identity);



			GetComponent<AudioSource> ().PlayOneShot (LoosWater);



			Bucket = 0f;

		}

	}



	public void AddWater()

	{

			Bucket = 0f;

	}



}
