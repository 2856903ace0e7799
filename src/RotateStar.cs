/*
 * Spins its object around its own up axis, only in the InGame state.
 */
using UnityEngine;

public class RotateStar : MonoBehaviour
{
	float RotateFactor;
	float StartRot;
	void Start () 
	{
		// The integer overload gives a whole number from 80 to 109 degrees per second; StartRot
		// adds a fixed extra 0 to 5 degrees every frame.
		RotateFactor = Random.Range (80 , 110);
		StartRot = Random.Range (0f , 5f);
	}

	void Update () 
	{
        if (GameManager.CurrentGameState != GameManager.GameState.InGame)
        {
            return;
        }
		this.transform.Rotate (Vector3.up , StartRot + (Time.deltaTime * RotateFactor) );
	}
}
