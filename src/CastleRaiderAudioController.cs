/*
 * Adds two AudioSources at Start, one loaded with the game-over clip and one with the transition
 * clip, both set not to play on awake, not to loop and to volume 0.
 */
using UnityEngine;

public class CastleRaiderAudioController : MonoBehaviour {

	private bool wasSoundStarted;
	private bool wasIntroActive;
	private bool wasLoopActive;
	private bool wasTransitionActive;
	private bool wasGameOverActive;

	private int activeIndex = 1;

	public AudioClip audClpIntor;
	public AudioClip audClpGameOver;
	public AudioClip audClpTransition;
	public AudioClip audClpLoop1;
	public AudioClip audClpLoop2;
	public AudioClip audClpLoop3;

	private AudioSource audSrcTransition;
	private AudioSource audSrcGameOver;

	void OnEnable(){
	}

	void OnDisable(){
	}

	// Use this for initialization
	void Start () {
		audSrcGameOver = gameObject.AddComponent<AudioSource> ();
		audSrcGameOver.clip = audClpGameOver;
		audSrcGameOver.playOnAwake = false;
		// At volume 0 these sources stay silent when played until their volume is raised.
		audSrcGameOver.volume = 0;
		audSrcGameOver.loop = false;

		audSrcTransition = gameObject.AddComponent<AudioSource> ();
		audSrcTransition.clip = audClpTransition;
		audSrcTransition.playOnAwake = false;
		audSrcTransition.volume = 0;
		audSrcTransition.loop = false;
	}

	private void CastelRaiderGameManager_OnGameStart(){
	}


}
