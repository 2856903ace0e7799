using UnityEngine;

/// <summary>
/// An outfield soccer player: its role, speed and state on the pitch. It remembers where it stood
/// at kick-off, and each state plays its animation clip.
/// </summary>
public class LolPlayer : MonoBehaviour
{
	public enum TypePlayer { DEFENDER, MIDDLER, ATTACKER }

	public enum Player_State { MOVE_AUTOMATIC, CELEBRATION, SAD }

	public TypePlayer type;
	public string Name;
	public float Speed = 1.0f;
	public Vector3 initialPosition;
	public bool temporallyUnselectable;
	public Player_State state;

	void Awake ()
	{
		initialPosition = transform.position;
	}

	public void SetState (Player_State newState)
	{
		state = newState;
		Animation anim = GetComponent<Animation> ();
		if (anim != null)
			anim.Play (newState == Player_State.MOVE_AUTOMATIC ? "run" : newState.ToString ().ToLower ());
	}
}
