using UnityEngine;

public class MoveSample : MonoBehaviour {
	
	/// <summary>
	/// Moves two units along x and back forever; pingPong reverses at each end instead of snapping
	/// back to the start.
	/// </summary>
	void Start(){
		//You can call a single iTween with iTween.TaskName(values);
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));                                                          // keys are fully qualified strings "axis/type/direction/speed" and their values are what you wish that value to be                                                        // for this call to be delayed
	}
}
