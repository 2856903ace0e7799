/*
 * Sets canSwipe on CastelRaiderGameManager whenever a Player-tagged collider enters while
 * wasTriggered is false.
 */
using UnityEngine;

public class SwipeActivator : MonoBehaviour {

    internal bool wasTriggered;

	// Use this for initialization
	void Start () {
	
	}


    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !wasTriggered)
        {
            CastelRaiderGameManager.Instance.canSwipe = true;
        }
    }
}
