/*
 * Wanders a spider among random points within one unit of the "CenterIslandTrans_L1" object on x
 * and z. Each InGame frame it eases its facing toward the destination. Once within 130 degrees of
 * it, the spider walks at 0.3 units per second, and within 0.2 units it picks a new point.
 * TurnAway redirects it when SpiderCollision reports a block.
 */
using UnityEngine;

public class SpiderMovement : MonoBehaviour
{
	Vector3 DestinationPos;
	Vector3 LerpPosition;
	Transform MyTransform;
	bool     IsLook;
	Transform CenterIslandTransf;
	Vector3   CenterPos;

	void Start () 
	{
		MyTransform = transform;
		CenterIslandTransf = GameObject.Find ("CenterIslandTrans_L1").transform;
		CenterPos = CenterIslandTransf.position;
		ChangePosition ();
	}

	void Update () 
	{
        if (GameManager.CurrentGameState != GameManager.GameState.InGame)
        {
            return;
        }
		// Arrival counts only after walking has begun, so a new point is never picked while still
		// turning.
		if (IsLook == true && Vector3.Distance (MyTransform.position ,DestinationPos ) < 0.2f) 
		{
			ChangePosition ();
			return;
		}

		Vector3 PathDir = DestinationPos - this.transform.position;
		PathDir.y = 0;
		Quaternion toRotation = Quaternion.LookRotation (PathDir);
		MyTransform.rotation = Quaternion.Lerp (this.transform.rotation, toRotation, 2 * Time.deltaTime);

		// Walking starts once facing is within 130 degrees of the path and stays on until the next
		// point is chosen.
		if (IsLook == false && Quaternion.Angle (this.transform.rotation ,toRotation) < 130) 
		{
			IsLook = true;
		}

		if (IsLook == true) 
		{
			LerpPosition = Vector3.MoveTowards (this.transform.position, DestinationPos, Time.deltaTime * 0.3f);
			MyTransform.position = LerpPosition;
			return;
		}

	}

	public void ChangePosition () 
	{
		IsLook = false;
		// Example: a centre at (4, 0, 2) gives x in 3 to 5 and z in 1 to 3, at the centre's
		// height.
		DestinationPos = new Vector3 (Random.Range (CenterPos.x - 1f , CenterPos.x + 1f) , CenterPos.y , Random.Range (CenterPos.z - 1f , CenterPos.z + 1f));	
	}

	public void TurnAway ()
	{
		// Turns the way from the island centre by 90 degrees, to a point one unit from the centre.
		DestinationPos = CenterPos + Vector3.Cross (DestinationPos - CenterPos , Vector3.up).normalized;
		// Clearing IsLook makes the spider turn toward the new point before walking again.
		IsLook = false;
	}
}
