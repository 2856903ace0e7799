/*
 * On a trigger from a collider named NetCollider, plays an optional particle child and a sound,
 * raises the UI count by one, has the parent's CollectablesManager lower its count and emit stars,
 * then shrinks and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class BeeHiveCought : MonoBehaviour {

private ParticleSystem P_S;
private CollectablesManager bfmScript;
private GameUIScript UIScript;
	private PlayerActions PlayerActionsScript;

	// Use this for initialization
	void Start ()
	{
		if(transform.Find("Particle")){
			P_S=transform.Find("Particle").GetComponent<ParticleSystem>();
		}
		bfmScript = transform.parent.gameObject.GetComponent<CollectablesManager>();
		 UIScript = transform.parent.gameObject.GetComponent<GameUIScript>();
		PlayerActionsScript= transform.parent.parent.Find("MysticalIslandPlayer").GetComponent<PlayerActions>();
	}

	void OnTriggerEnter(Collider other)
	{

		if(other.gameObject.name=="NetCollider")
		{
			if(P_S != null)
				P_S.Play();

			PlayerActionsScript.PlaySound("CatchButterFly");
			UIScript.IncNumOfButterFlies(1);

			bfmScript.DecCollectableCount(); 
			bfmScript.ThroughStars(transform.position); 
			// Stops a second trigger from counting the same catch again before destruction.
			GetComponent<Collider>().enabled = false;
			transform.DOScale(0f,0.4f);
			Destroy(gameObject,0.9f);
		}
	}

}
