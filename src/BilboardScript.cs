using UnityEngine;

public class BilboardScript : MonoBehaviour {

	Transform target;
	// Use this for initialization
	void Awake () {
		// Faces the parent of the main camera, not the camera itself, and is resolved only once.
		target = Camera.main.transform.parent;
	}
	
	// Update is called once per frame
	void Update () {
		if(this.gameObject.activeSelf && target.gameObject.activeSelf)
			transform.LookAt(target.transform.position,Vector3.up);
	}
}
