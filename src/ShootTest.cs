/*
 * Repeats a test shot forever by resetting the ball to this object's position and playing the
 * player's animations. After the wind-up it launches the ball at positionTarget with an optional
 * random offset and spin, then restarts itself after four seconds.
 */
using UnityEngine;
using System.Collections;

public class ShootTest : MonoBehaviour
{

	public Transform positionTarget;
	public Ball Ball;
	public GoalKeeper goalKeeper;
	public Vector3 offset;
	public GameObject player;
	public float scaleTime = 1;
	public bool random = true;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (FlowShoot ());
	}

	IEnumerator FlowShoot ()
	{
		Time.timeScale = 1f;
		player.GetComponent<Animation> ().Play ("rest");
		Ball.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		Ball.GetComponent<Rigidbody> ().Sleep ();
		Ball.transform.position = transform.position;
		if (random) {
			offset = new Vector3 (Random.Range (-0.3f, 0.3f), Random.Range (0f, 0.4f), 0);
		}
		// The direction is taken before the waits, so moving positionTarget during them does not
		// change this shot.
		Vector3 directionShoot = (positionTarget.position - transform.position).normalized;
		Ball.owner = null;
		yield return new WaitForSeconds (2f);
		player.GetComponent<Animation> ().Play ("shoot");
		yield return new WaitForSeconds (0.3f);
		player.GetComponent<AudioSource> ().Play ();
		goalKeeper.gameObject.transform.position = goalKeeper.initial_Position;
		// With offset (0.1, 0.2, 0) and a unit direction along z, the velocity is (2, 4, 20).
		Ball.GetComponent<Rigidbody> ().velocity = (directionShoot + offset) * 20f;
		Ball.GetComponent<Rigidbody> ().AddTorque (new Vector3 (Random.Range (-1000f, 1000f), Random.Range (-1000f, 1000f), Random.Range (-1000f, 1000f)));
		Time.timeScale = 1;
		yield return new WaitForSeconds (4f);
		Ball.GetComponent<Rigidbody> ().isKinematic = false;
		StartCoroutine (FlowShoot ());
	}
	
	// Update is called once per frame
	void Update ()
	{ 
		// This runs every frame, so the timeScale values set inside FlowShoot are replaced by
		// scaleTime.
		Time.timeScale = scaleTime;
	}
}
