/*
 * Starts one environment turn in the configured direction when a Player-tagged collider enters and
 * DetectorManager is not paused. wasTriggered then blocks later entries, but an entry during a
 * pause does not set it.
 */
using UnityEngine;

public class TurnTrigger : MonoBehaviour {

    public CustomTypes.TurnDirection turnDirection;
    public IEnviromentAnimator enviromentAnim;
    internal bool wasTriggered;
    // Use this for initialization
    void Start () {
	
	}


    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !wasTriggered && !DetectorManager.Instance.isPause)
        {
            wasTriggered = true;

            enviromentAnim.TurnEnviroment(turnDirection);
        }
    }
}
