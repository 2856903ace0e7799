/*
 * On a trigger from a collider named NetCollider, plays an optional particle child and the collect
 * clip, raises the UI count, has the parent's CollectablesManager lower its count and emit stars,
 * then follows the net while its GO child shrinks, and is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class ButterFlyCought : MonoBehaviour {
	
	private ParticleSystem P_S;
	
	private CollectablesManager bfmScript;
	private GameUIScript UIScript;
	
	public AudioClip ButterFlyCollect;
	
	private ButterflyMovement BMovementScript;
	
	// Use this for initialization
	void Start ()
	{
		if(transform.Find("Particle")){
			P_S=transform.Find("Particle").GetComponent<ParticleSystem>();
		}
		bfmScript = transform.parent.gameObject.GetComponent<CollectablesManager>();
		 UIScript = transform.parent.gameObject.GetComponent<GameUIScript>();
		
		BMovementScript=gameObject.GetComponent<ButterflyMovement>();
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if(other.gameObject.name=="NetCollider")
		{
			// P_S is only set in Start when this child exists, so the same check guards Play.
			if(transform.Find("Particle")){
				P_S.Play();
			}
			
			SoundManager.Instance.PlaySound(ButterFlyCollect,2,0.5f);
			
			UIScript.IncNumOfButterFlies(1);
			
			// Type 0 counts twice, so a type 0 catch adds 2 to the UI total and the other types
			// add 1.
			if(BMovementScript.type==0){
				UIScript.IncNumOfButterFlies(1);
			}
				
			bfmScript.DecCollectableCount(); 
			bfmScript.ThroughStars(transform.position); 
			GetComponent<Collider>().enabled = false;
			transform.parent=other.gameObject.transform;
			transform.Find("GO").DOScale(0f,0.4f);
			Destroy(gameObject,0.9f);
		}
	}
	
}
