using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A goalkeeper: rests in its goal, or, in PASS_HAND, holds the ball in its hands while the throw
/// animation plays and then throws it back in to the nearest player of its team.
/// </summary>
public class GoalKeeper : MonoBehaviour
{
	public enum GoalKeeper_State { RESTING, PASS_HAND }

	public Goal goal;
	public Vector3 initial_Position;
	public GoalKeeper_State state;
	public float throwSpeed = 10.0f;
	List<GameObject> teammates = new List<GameObject> ();

	void Awake ()
	{
		initial_Position = transform.position;
	}

	public void SetState (GoalKeeper_State newState)
	{
		state = newState;
	}

	/// <summary>
	/// The keeper of the user's goal passes to the user's team, the other keeper to the opponents.
	/// </summary>
	public void FindPlayers ()
	{
		teammates = new List<GameObject> (GameObject.FindGameObjectsWithTag (CompareTag ("GoalKeeper") ? "PlayerTeam1" : "OponentTeam"));
	}

	public void stopAnims ()
	{
		GetComponent<Animation> ().Stop ();
	}

	void Update ()
	{
		if (state != GoalKeeper_State.PASS_HAND)
			return;
		Ball ball = FindObjectOfType<Ball> ();
		if (ball == null || ball.owner != gameObject)
		{
			state = GoalKeeper_State.RESTING;
			return;
		}
		ball.transform.position = transform.position + Vector3.up;
		if (!GetComponent<Animation> ().IsPlaying ("gk_throw_up"))
			ThrowIn (ball);
	}

	void ThrowIn (Ball ball)
	{
		Vector3 direction = transform.forward;
		float nearest = float.MaxValue;
		foreach (GameObject player in teammates)
		{
			if (player == null || !player.activeInHierarchy)
				continue;
			float distance = Vector3.Distance (player.transform.position, transform.position);
			if (distance < nearest)
			{
				nearest = distance;
				direction = (player.transform.position - transform.position).normalized;
			}
		}
		Rigidbody body = ball.GetComponent<Rigidbody> ();
		body.isKinematic = false;
		body.velocity = direction * throwSpeed;
		ball.owner = null;
		state = GoalKeeper_State.RESTING;
	}
}
