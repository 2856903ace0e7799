/*
 * Destroys itself after 25 s; when a Player-tagged collider touches it and it has a Rigidbody, it
 * flies up, reports to the UI through EatStar, and is destroyed 0.5 s later.
 */
using UnityEngine;

public class Collect : MonoBehaviour {

GameUIScript UIScript;
	
public bool stopMoving;

	// Use this for initialization
	void Start () 
	{
		Destroy (this.gameObject,25f);
		
			UIScript = transform.parent.gameObject.GetComponent<GameUIScript>();
	
	}
	
	void OnTriggerEnter(Collider other)
	{

		if(other.gameObject.tag=="Player")
		{

			if(gameObject.GetComponent<Rigidbody>())
			{
				GetComponent<Rigidbody>().velocity=new Vector3(0,2,0);

				UIScript.EatStar(gameObject.transform);
				GetComponent<Collider>().enabled = false;

				Invoke("StopParticle",0.5f);

			}
		}else
		if(other.gameObject.tag == "EnvironmentBlock"){
			stopMoving=true;
		}
	}
		
	void StopParticle()
	{
		Destroy(gameObject);
	}
}
