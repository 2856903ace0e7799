/*
 * Handles a spider touching the player or the net, and turns it away from environment blocks.
 * Start finds the particle child, the player's actions two levels up, and the managers on the
 * parent. On the first qualifying contact while InGame, the spider makes the player dizzy with
 * following enabled and plays its particles. It then shrinks over 0.8 seconds, stops the other
 * body, lowers the enemy and butterfly counts, and is destroyed after 0.8 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class SpiderCollision : MonoBehaviour
{
	PlayerActions PlayerActionsScript;
	ParticleSystem Particle_S;
	CollectablesManager CMS;
	SpiderMovement SMScript;
	GameUIScript UIScript;
	bool   IsDied;
	void Start () 
	{
		Particle_S = this.transform.Find ("Particle").GetComponent <ParticleSystem>();
		PlayerActionsScript = this.transform.parent.parent.Find ("MysticalIslandPlayer").gameObject.GetComponent <PlayerActions>();
		CMS = this.transform.parent.gameObject.GetComponent <CollectablesManager> ();
		SMScript = this.GetComponent <SpiderMovement> ();
		UIScript = this.transform.parent.gameObject.GetComponent <GameUIScript> ();
	}

	void OnTriggerEnter (Collider other) 
	{
		// Trigger and collision contacts are handled the same way, so either kind of collider on
		// the spider works.
		if (other.gameObject.tag == "Player" || other.gameObject.name == "NetCollider") 
		{
			PlayerHitSpider (other.gameObject);
		}
		else if (other.gameObject.tag == "EnvironmentBlock") 
		{
			SMScript.TurnAway ();
		}
	}

	void OnCollisionEnter (Collision other)
	{
		if (other.gameObject.tag == "Player" || other.gameObject.name == "NetCollider") 
		{
			PlayerHitSpider (other.gameObject);
		}
		else if (other.gameObject.tag == "EnvironmentBlock") 
		{
			SMScript.TurnAway ();
		}
	}

	void PlayerHitSpider (GameObject other)
	{
        // IsDied ensures contacts during the 0.8 second shrink count only once.
        if (GameManager.CurrentGameState != GameManager.GameState.InGame || IsDied == true)
        {
            return;
        }
		IsDied = true;
		PlayerActionsScript.MakeDizzy (true);
		Particle_S.Play ();
		transform.DOScale (0 , 0.8f);
		// The touching object must have a Rigidbody, whose velocity is zeroed.
		other.gameObject.GetComponent <Rigidbody>().velocity = Vector3.zero;
        CMS.DecEnemyCollectableCount ();
		UIScript.DecNumOfButterFlies (false);
		Destroy (this.gameObject  , 0.8f);
	}
}
