/*
 * Toggles all game sound through SoundManager from a button and swaps child icons: Mute shows
 * while muted, UnMute while sound plays. The icons change only on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteScript : MonoBehaviour {
	private GameObject MuteImg, UnMuteImg;
	// Use this for initialization
	void Start () {
		GetComponent <Button> ().onClick.AddListener (ClickMute);
		MuteImg = transform.Find("Mute").gameObject;
		UnMuteImg = transform.Find ("UnMute").gameObject;

	}

	public void ClickMute()
	{
	if (SoundManager.Instance.isSoundMutedAnyWhere) {

			SoundManager.Instance.RestoreSounds ();
			MuteImg.SetActive (false);
			UnMuteImg.SetActive (true);
		} else {
			SoundManager.Instance.MuteSounds ();
			MuteImg.SetActive (true);
			UnMuteImg.SetActive (false);
		}

	}

}
