using UnityEngine;

/// <summary>
/// A goalkeeper: rests in its goal, or holds the ball and passes it back in.
/// </summary>
public class GoalKeeper : MonoBehaviour
{
	public enum GoalKeeper_State { RESTING, PASS_HAND }

	public Goal goal;
	public Vector3 initial_Position;
	public GoalKeeper_State state;

	public void SetState (GoalKeeper_State newState)
	{
		state = newState;
	}

	public void FindPlayers ()
	{
	}

	public void stopAnims ()
	{
		GetComponent<Animation> ().Stop ();
	}
}
