/*
 * Registers this object's AudioSource with the scene's GeneralAudioManager while enabled, and
 * removes it on disable and on destroy.
 */
using UnityEngine;

public class triggerAudioManager : MonoBehaviour
{

	public GeneralAudioManager generalAudioManager;

	// Use this for initialization
	void Start ()
	{
	
	}

	void OnEnable ()
	{
		// Looked up by name on every enable, so an active object named "GeneralAudioManager" with
		// that component must exist.
		generalAudioManager = GameObject.Find ("GeneralAudioManager").GetComponent<GeneralAudioManager> ();
		generalAudioManager.AddGameAudioSource (GetComponent<AudioSource> ());
	}

	void OnDestroy ()
	{
		generalAudioManager.RemoveGameAudioSource (GetComponent<AudioSource> ());
	}

	void OnDisable ()
	{
		generalAudioManager.RemoveGameAudioSource (GetComponent<AudioSource> ());
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
