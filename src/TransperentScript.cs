/*
 * Has only empty Start and FixedUpdate, so attaching it changes nothing.
 */
using UnityEngine;

public class TransperentScript : MonoBehaviour {
	
	void Start () {
	
	}
	
	void FixedUpdate () {
	
	}
}
