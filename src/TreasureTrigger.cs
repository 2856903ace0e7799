/*
 * Plays a coin burst and hides the treasure the first time a Player-tagged collider enters.
 * isTaken blocks repeats until RestTreasure clears it and shows the treasure again.
 */
using UnityEngine;
using DG.Tweening;




public class TreasureTrigger : MonoBehaviour {
    public ParticleSystem parCoins;
    public GameObject localTreasure;
    bool isTaken;
	// Use this for initialization
	void Start () {

        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTriggerEnter(Collider col)
    {


        if (col.CompareTag("Player") && !isTaken)
        {
            isTaken = true;
            this.parCoins.Play();
            this.localTreasure.SetActive(false);
        }
        
        
    }

    public void RestTreasure()
    {
        isTaken = false;
        this.localTreasure.SetActive(true);
       
    }
}
