using UnityEngine;

/// <summary>
/// An outfield soccer player: its role, speed and state on the pitch.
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

	public void SetState (Player_State newState)
	{
		state = newState;
	}
}
