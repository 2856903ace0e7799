/*
 * Shows a message by setting the UI Text on the child named Text.
 */
using UnityEngine;
using UnityEngine.UI;


public class StoreMsg : MonoBehaviour {

	GameObject txt;
	public void SetMsg(string Msg)
	{
        txt = transform.FindChild("Text").gameObject;
		txt.GetComponent<Text> ().text = Msg;
	}
	

}
