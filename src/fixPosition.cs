using UnityEngine;

public class fixPosition : MonoBehaviour {

	Transform MyTrans;

	public Vector3 DesiredPos;

	void Start () 
	{
		MyTrans = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// Writes the local position every LateUpdate, overriding any motion from Update or
		// animation.
		MyTrans.localPosition = DesiredPos;
	}
}
