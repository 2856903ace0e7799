/*
 * Mutes and unmutes two inspector-filled lists of audio sources for pause and game end. Each time
 * the component is enabled it finds the league manager and GM by object name. MuteAllOnEnd runs on
 * enable when the game is already won or over, so the sources stay silent on the end screens.
 * FadeOut and FadeIn step a source's volume once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LOLSoundManager : MonoBehaviour
{
    public AudioSource BGSound;
    public GeneralAudioManager GM;
    public LeagueGameManager lolManager;
    public List<AudioSource> LOLPauseSounds = new List<AudioSource>();
    public List<AudioSource> LOLAllSounds = new List<AudioSource>();
    private void Start()
    {
    }
    private void OnEnable()
    {
        this.lolManager = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<LeagueGameManager>();
        this.GM = GameObject.Find("GeneralAudioManager").GetComponent<GeneralAudioManager>();
        if (this.lolManager.currentState == LeagueGameManager.LOL_State.IS_GAMEWIN || this.lolManager.currentState == LeagueGameManager.LOL_State.IS_GAMEOVER)
        {
            Debug.Log("Current State from Audio Manager");
            this.MuteAllOnEnd();
        }
    }
    private void Update()
    {
    }
    public void FadeOutSoundsOnPause()
    {
        for (int i = 0; i <= this.LOLPauseSounds.Count - 1; i++)
        {
            // Pause sounds are muted only when GM.IsMusicMuted is false, while FadeInSoundsOnPause
            // unmutes them all regardless.
            if (!this.GM.IsMusicMuted)
            {
                this.LOLPauseSounds[i].mute = true;
            }
        }
    }
    public void MuteAllOnEnd()
    {
        for (int i = 0; i <= this.LOLAllSounds.Count - 1; i++)
        {
            this.LOLAllSounds[i].mute = true;
        }
    }
    public void FadeInSoundsOnPause()
    {
        for (int i = 0; i <= this.LOLPauseSounds.Count - 1; i++)
        {
            this.LOLPauseSounds[i].mute = false;
        }
    }
    private IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;
        Debug.Log("Audio Fade Out");
        while (audioSource.volume > 0f)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
            yield return null;
        }
        audioSource.Stop();
    }
    private IEnumerator FadeIn(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;
        Debug.Log("Audio Fade Out");
        // Volume rises by a fixed step until it reaches 1, and the loop is skipped when the start
        // volume is 0; from 0.5 with FadeTime 1 it grows 0.5 per second, about one second to full,
        // and Play is called only after the ramp.
        while (audioSource.volume > 0f && audioSource.volume < 1f)
        {
            audioSource.volume += startVolume * Time.deltaTime / FadeTime;
            yield return null;
        }
        audioSource.Play();
    }
}
