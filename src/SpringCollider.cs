using UnityEngine;

public class SpringCollider : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnCollisionEnter (Collision coll)
	{
		if (coll.gameObject.tag == "Ball") {
			// VelocityChange ignores the ball's mass, pushing it 25 units per second against this
			// object's forward.
			coll.rigidbody.AddForce (this.transform.forward * -25f, ForceMode.VelocityChange);
		}
	}
}
