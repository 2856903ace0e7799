/*
 * When enabled, waits two seconds and then sets an Animator bool that hides either the goal text
 * or the level-completed panel, chosen by the two flags.
 */
using UnityEngine;
using System.Collections;

public class UIAnims : MonoBehaviour
{

	public bool isGaolText;
	public bool isLevelCompleted;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnEnable ()
	{
		// If both flags are set, only the goal text is hidden.
		if (isGaolText) {
			StartCoroutine (HideGoalText (2));
		} else if (isLevelCompleted) {
			StartCoroutine (HideLevelCompleted (2));
		}


	}

	IEnumerator HideGoalText (float delay)
	{
		yield return new WaitForSeconds (delay);
		GetComponent<Animator> ().SetBool ("hideGoalText", true);


	}

	IEnumerator HideLevelCompleted (float delay)
	{
		yield return new WaitForSeconds (delay);
		GetComponent<Animator> ().SetBool ("hideLevelCompleted", true);


	}
}
