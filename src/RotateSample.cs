using UnityEngine;

public class RotateSample : MonoBehaviour {
	
	/// <summary>
	/// Rotates by a quarter turn on x and back in a loop, starting after a 0.4 second delay.
	/// </summary>
	void Start(){
		//You can call a single iTween with iTween.TaskName(values);
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));											   // keys are fully qualified strings "axis/type/direction/speed" and their values are what you wish that value to be
	
	}
}
