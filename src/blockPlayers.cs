/*
 * On each enable it disables Confirm, briefly lowers the InGame object's audio, and from level 2
 * on disables the level-1 teammate's button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class blockPlayers : MonoBehaviour
{
    public PlayerTeammateSelecter playerSelector;
    public Button[] players;
    public AudioSource ambiance;
    private void Start()
    {
    }
    private void Update()
    {
    }
    private void OnEnable()
    {
        playerSelector.Confirm.interactable = false;
        ambiance = GameObject.Find("InGame").GetComponent<AudioSource>();
        StartCoroutine(FadeOut(ambiance, .5f));
        if (playerSelector.lolManager.CurrentLevel >= 2)
        {
            players[playerSelector.blockedPlayerIndex].interactable = false;
        }
    }

    IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        Debug.Log("Audio Fade Out");

        // The volume falls until it reaches 0.5 and is then restored; from 1 over 0.5 seconds the
        // dip lasts about a quarter second.
        while (audioSource.volume > 0.5f)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }

        audioSource.volume = startVolume;
    }
}
