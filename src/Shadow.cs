using UnityEngine;

public class Shadow : MonoBehaviour
{
	public Vector3 prueba;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Reset after animation each frame so the shadow always lies flat, whatever its parent's
		// rotation.
		transform.rotation = Quaternion.Euler (-90, 0, 0);
	
	}
}
