/*
 * Wires its Button to play the click sound, set the state back to InGame and hide the chef, so
 * gameplay resumes after a gem handover.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HideChef : MonoBehaviour {

	private GameManager GMScript;
	// Use this for initialization
	void Start () {
		GetComponent <Button> ().onClick.AddListener (HideChefAndReturnToGame);
		GMScript = GameMangerFinder.GMScript;
	}

	private void HideChefAndReturnToGame(){
		
		GeneralAudioManager.Instance.PlayUIButtonSound ();
		GameManager.CurrentGameState = GameManager.GameState.InGame;
		GMScript.HideChef ();
	}
}
