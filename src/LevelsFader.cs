/*
 * Uses DOTween to fade the attached UI Image from transparent black to opaque over 5.5 seconds,
 * then back to transparent over another 5.5, then destroys the object, eleven seconds in all.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelsFader : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		
		transform.GetComponent<Image> ().color = new Color(0,
		                                     0,
		                                     0,
		                                     0);
		
		transform.GetComponent<Image> ().
			DOFade (1, 5.5f).
				OnComplete (() =>
		{
			transform.GetComponent<Image> ().
				DOFade (0, 5.5f).
					OnComplete (() =>
			{
                Destroy(gameObject);
			});
			
		}
		);
	}
	
}
