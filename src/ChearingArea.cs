/*
 * Plays crowd audio from this object's colliders. When the object named Ball hits it after
 * Player_Team1 last touched the ball, the up source fades out and the down clip starts. When
 * Player_Team1 enters the trigger while owning the ball, the up clip plays on this object's own
 * AudioSource unless that source is already playing. AudioFadeOut carries the same fade as a
 * separate component.
 */
using System;
using System.Collections;
using UnityEngine;

public class AudioFadeOut : MonoBehaviour
{
    public IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;
        Debug.Log("Audio Fade Out");
        while (audioSource.volume > 0f)
        {
            // Each frame removes startVolume times deltaTime over FadeTime, so the fade lasts
            // about FadeTime seconds; from 1 over 0.5 seconds at 60 fps each step is about 0.033.
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
            yield return null;
        }
        audioSource.Stop();
        // Volume is restored after Stop so the next Play starts at the pre-fade level.
        audioSource.volume = startVolume;
    }
}
public class ChearingArea : MonoBehaviour
{
    public AudioClip chearingUp;
    public AudioClip chearingDown;
    public Ball ball;
    public AudioSource chearingDownSource;
    public AudioSource chearingUpSource;
    private void Start()
    {
        this.chearingDownSource = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<AudioSource>();
    }
    private void Update()
    {
    }
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.Equals("Ball") && this.ball.lastInputPlayer != null && this.ball.lastInputPlayer.name.Equals("Player_Team1"))
        {
            this.chearingDownSource.clip = this.chearingDown;
            StartCoroutine(this.FadeOut(this.chearingUpSource, 0.5f));
            this.chearingDownSource.Play();
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        try
        {
            if (col.name.Equals("Player_Team1") && this.ball.owner.name.Equals("Player_Team1") && !GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().clip = this.chearingUp;
                GetComponent<AudioSource>().Play();
            }
        }
        catch (Exception)
        {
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
        audioSource.volume = startVolume;
    }
}
