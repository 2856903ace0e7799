/*
 * Hides the parent object when this button is clicked, or when Escape is pressed while this object
 * is active.
 */
using UnityEngine;

public class CloseParent : MonoBehaviour {

	
	// Use this for initialization
	void Start ()
	{
		
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Close);

	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
			transform.parent.gameObject.SetActive(false);
		}
	}

	void Close()
	{
		transform.parent.gameObject.SetActive(false);
	}
	
}
