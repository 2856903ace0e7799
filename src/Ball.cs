using UnityEngine;

/// <summary>
/// The soccer ball. A player's touch makes it the owner and the ball stays at its feet; when the
/// user's player owns it, releasing the shoot button kicks it along the player's facing.
/// </summary>
public class Ball : MonoBehaviour
{
	public GameObject owner;
	public GameObject lastInputPlayer;
	public bool pressiPhoneShootButton;
	public bool pressiPhoneShootButtonEnded;
	public float shootSpeed = 20.0f;

	void OnTriggerEnter (Collider other)
	{
		TakeBy (other.gameObject);
	}

	void OnCollisionEnter (Collision collision)
	{
		TakeBy (collision.gameObject);
	}

	void TakeBy (GameObject player)
	{
		LolPlayer lolPlayer = player.GetComponent<LolPlayer> ();
		if (owner != null || lolPlayer == null || lolPlayer.temporallyUnselectable || GetComponent<Rigidbody> ().isKinematic)
			return;
		owner = player;
		lastInputPlayer = player;
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
	}

	void LateUpdate ()
	{
		if (owner != null && owner.GetComponent<LolPlayer> () != null)
		{
			transform.position = owner.transform.position + owner.transform.forward * 0.5f;
			if (pressiPhoneShootButtonEnded && owner.name == "Player_Team1")
			{
				GetComponent<Rigidbody> ().velocity = owner.transform.forward * shootSpeed;
				owner = null;
			}
		}
		pressiPhoneShootButtonEnded = false;
	}
}
