/*
 * Records the start time and, while pause is set, logs each frame the seconds and minutes
 * components of the elapsed time.
 */
using System;
using UnityEngine;

public class DummyScript : MonoBehaviour
{
	public DateTime initDate;
	public bool pause;
	
	private void Start()
	{
		this.initDate = DateTime.Now;
	}
	
	private void Update()
	{
		if (pause) {
			DateTime now = DateTime.Now;
			TimeSpan timeSpan = now.Subtract (initDate);
			Debug.Log ("Seconds " + timeSpan.Seconds);
			Debug.Log ("Minutes " + timeSpan.Minutes);
		}
	}
}
