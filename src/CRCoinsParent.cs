/*
 * Holds the pitch shared by its child coins: each pickup adds 0.05, and ReActivateCoins restores
 * every listed coin and sets the pitch back to 1.
 */
using UnityEngine;

public class CRCoinsParent : MonoBehaviour {

	public CRCoinsController[] arrCoins;
	private float m_currentPitch = 1;
	// Use this for initialization
	void Start () {
	
	}

	public void ReActivateCoins(){
		for(int i = 0; i < arrCoins.Length; i ++){
			arrCoins [i].RestCoins ();
		}
		m_currentPitch = 1;
	}

	public void AddAudioPitch(){
		m_currentPitch += 0.05f;
	}

	public float GetCurrentPitch(){
		return m_currentPitch;
	}
}
