/*
 * Owns three AudioSources built on this object: a looping music source, a one-shot source for
 * level-end and transition clips, and a UI click source. It also keeps a list of sound-effect
 * sources from other objects, which it mutes and stops as a group. Music changes go through
 * DOTween volume fades, and the latest main-loop fade is kept so each new fade can kill the one
 * before it. Clip sets come from lstAudioContainer and are copied in by
 * SwitchAudioByDetectedTarget, so that call must run before the level loops or end clips have
 * anything to play. IsMusicMuted decides whether fades rise back to 0.75, and IsSFXMuted gates the
 * end, replay and UI sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

///---------------------------------------------------  # GeneralAudioManager

public class GeneralAudioManager : MonoBehaviour
{

    /// #################################################################################################
    /// #################   Static Instance (accessible from other class/s)     
    /// #################################################################################################


    private static GeneralAudioManager instance = null;
    /// <summary>
    /// On first access this finds the first GeneralAudioManager in the scene and caches it. It
    /// returns null while none exists and searches again on each access until one is found.
    /// </summary>
    public static GeneralAudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GeneralAudioManager)) as GeneralAudioManager;
            }
            return instance;
        }
    }


    /// #################################################################################################
    /// #################    End Of Static Instance     
    /// #################################################################################################





    private AudioSource audSrcMainLoop;   //  Main Loop Audio Source
    private AudioSource audSrcLevelEnds;  //  Used to play Game Over and Game Win Credits
    private AudioSource audSrcUISound;    //  Used to play Button Sound and Timer

    /// <summary>
    /// Effect sources are registered through AddGameAudioSource. Entries can turn null when their
    /// objects are destroyed, so every loop over the list null-checks, and
    /// RemoveEmptyReferenceAudioSources compacts it.
    /// </summary>
    public List<AudioSource> lstAudSrcGameSounds = new List<AudioSource>(); // List to Add Spawned Audio Sources

    /// <summary>
    /// Holds one clip set per target type; SwitchAudioByDetectedTarget copies the entry whose
    /// targetType matches into the private clip fields below.
    /// </summary>
    public List<CustomTypes.AudioContainer> lstAudioContainer = new List<CustomTypes.AudioContainer>();








    //      Clips
    public AudioClip clpButton;
    /// <summary>
    /// These are assigned only in SwitchAudioByDetectedTarget, so they stay null until a target
    /// with a matching container has been switched to.
    /// </summary>
    private AudioClip clpMainUI;
    private AudioClip clplevel1Loop;
    private AudioClip clplevel2Loop;
    private AudioClip clplevel3Loop;
    private AudioClip clplevel4Loop; 
    private AudioClip clpWin;
    private AudioClip clpGameOver;
    private AudioClip clpTransition;
    //.....End  Of  Clips......











    bool wasLoopActive;
    /// <summary>
    /// Together with the field above, this records which source TriggerSounds paused, so resuming
    /// restarts only those and leaves sources that had already stopped silent.
    /// </summary>
    bool wasGameOverActive;

    /// <summary>
    /// IsMusicMuted never touches AudioSource.mute; it only stops fades from raising the main loop
    /// back to 0.75. Nothing in this class writes it.
    /// </summary>
    public bool IsMusicMuted;
    /// <summary>
    /// Read when sources are registered and when end, replay and UI sounds are requested; MuteSFX
    /// and UnMuteSFX keep it in step with the list.
    /// </summary>
    public bool IsSFXMuted;

    /* this member will represent the last detected target's
     * type. It will be used to avoid the preform of switch
     * sound functionality when two targets will be detected
     * simultaneously   */
    CustomTypes.TargetType lastDetectedTarget = CustomTypes.TargetType.Idle;























    /// <summary>
    /// All three sources are created here, so calls that play sound must come after this object has
    /// awoken. The level-end source starts at volume 0 because the coroutines fade its clips in.
    /// </summary>
    void Awake()
    {

        #region  Main Audio Source
        audSrcMainLoop = this.gameObject.AddComponent<AudioSource>();
        audSrcMainLoop.playOnAwake = false;
        audSrcMainLoop.loop = true;
        audSrcMainLoop.volume = 0.75f;
        #endregion

        #region Level End Audio Source
        audSrcLevelEnds = this.gameObject.AddComponent<AudioSource>();
        audSrcLevelEnds.playOnAwake = false;
        audSrcLevelEnds.loop = false;
        audSrcLevelEnds.volume = 0.0f;
        #endregion


        #region
        audSrcUISound = this.gameObject.AddComponent<AudioSource>();
        audSrcUISound.playOnAwake = false;
        audSrcUISound.loop = false;
        audSrcUISound.volume = 1.0f;
        // clpButton is the inspector-set clip and is read only here, so changing it later does not
        // change the UI sound.
        audSrcUISound.clip = clpButton;
        #endregion
    }



    /// <summary>
    /// Holds the latest fade on audSrcMainLoop; each new fade kills it first so two tweens never
    /// drive the volume at once.
    /// </summary>
    public Tweener MainLoopLastTweener;
    // Kick-off Main Looped Audio Clip       
    public void PlayGameLoop(CustomTypes.SoundLoopType soundLoopType = CustomTypes.SoundLoopType.Idle, int delay = 0, float duration = 1.15f)
    {
        StartCoroutine(LerpMainLoopByType(soundLoopType, delay, duration));
    }

    /// <summary>
    /// Levels other than 1 to 4 keep whatever clip is already assigned. The source restarts even
    /// when IsMusicMuted is set, but then no fade runs and the volume stays where the last fade
    /// left it, for example 0 after StopGameLoop.
    /// </summary>
    public void PlayGameLoop(int levelCount)
    {
        if (levelCount == 1)
        {
            audSrcMainLoop.clip = clplevel1Loop;
        }
        else if(levelCount == 2)
        {
            audSrcMainLoop.clip = clplevel2Loop;
        }

        else if (levelCount == 3)
        {
            audSrcMainLoop.clip = clplevel3Loop;
        }

        else if (levelCount == 4)
        {
            audSrcMainLoop.clip = clplevel4Loop;
        }


        audSrcMainLoop.Play();
        if (!IsMusicMuted)
        {
            MainLoopLastTweener = audSrcMainLoop.DOFade(0.75f, 1.3f);
        }
    }

    /// <summary>
    /// Fades the main loop to silence without stopping it, so RestoreGameLoop can fade the same
    /// playback back in.
    /// </summary>
    public Tweener StopGameLoop(float duration = 0.3f)
    {
        MainLoopLastTweener.Kill();
        MainLoopLastTweener = audSrcMainLoop.DOFade(0.0f, duration);
        return MainLoopLastTweener;
    }

    public void StopAllSFX()
    {
        for (int i = 0; i < lstAudSrcGameSounds.Count; i++)
        {
            if (lstAudSrcGameSounds[i] != null)
            {
                lstAudSrcGameSounds[i].Stop();
            }
        }
    }

    public void RemoveEmptyReferenceAudioSources()
    {
        // Decrementing i after RemoveAt re-checks the slot the next item has shifted into; for
        // [null, null, a], both nulls are removed and a stays.
        for (int i = 0; i < lstAudSrcGameSounds.Count; i++)
        {
            if (lstAudSrcGameSounds[i] == null)
            {
                lstAudSrcGameSounds.RemoveAt(i);
                i--;
            }
        }
    }


    /// <summary>
    /// When music is muted, the current tweener is returned untouched and the volume is not raised.
    /// </summary>
    public Tweener RestoreGameLoop(float duration = 0.3f)
    {
        if (IsMusicMuted)
        {
            return MainLoopLastTweener;
        }

        MainLoopLastTweener.Kill();
        MainLoopLastTweener = audSrcMainLoop.DOFade(0.75f, duration);
        return MainLoopLastTweener;
    }


    public void PlayLevelTransitionSound(int levelCount)
    {
       Debug.Log("levelCount:  "+levelCount);
        StartCoroutine(LerpLevelTransition(levelCount));
    }

    public void PlayGameOverAudio()
    {
        // Game over, win and replay are all skipped when effects are muted, even though their
        // coroutines also fade the music loop.
        if(IsSFXMuted ){ return; }

        StartCoroutine(LerpGameOverAudio());
    }

    public void PlayWinAudio()
    {
        if (IsSFXMuted) { return; }
        StartCoroutine(LerpGameWinAudio());
    }

    public void PlayLevelReplaySounds()
    {
        if (IsSFXMuted) { return; }
        StartCoroutine(LerpLevelReplay());
    }

    /* Add the Audio that needs to be mute in
     * term of Game End actions sounds 
     * @para: AudioSource */
    public void AddGameAudioSource(AudioSource audSrcItem)
    {
        // A new source takes the current effects mute state so it matches the sources already in
        // the list.
        audSrcItem.mute = IsSFXMuted;
        lstAudSrcGameSounds.Add(audSrcItem);
    }

    public void RemoveGameAudioSource(AudioSource audSrcItem)
    {
        audSrcItem.mute = IsSFXMuted;
        lstAudSrcGameSounds.Remove(audSrcItem);
    }

    // the method will be called from detector manager
    // and it will trigger sound functionalities
    // depend to the detected target
    internal void TriggerSoundsByTarget(bool activateSound)
    {
        TriggerSounds(activateSound);
    }

    // turn on/off detected target's sound by adjusting the volume
    internal void TriggerSounds(bool isActive)
    {
        // Pausing instead of stopping lets the flags record what was playing; the effect sources
        // are only muted because they belong to other objects.
        if (!isActive)
        {
            if (audSrcMainLoop.isPlaying)
            {
                audSrcMainLoop.Pause();
                wasLoopActive = true;
            }

            if (audSrcLevelEnds.isPlaying)
            {
                audSrcLevelEnds.Pause();
                wasGameOverActive = true;
            }
            
            // stop the detected target's sound by setting it to mute
            for (int i = 0; i < lstAudSrcGameSounds.Count; i ++)
            {
                if ( lstAudSrcGameSounds[i] != null )
                {
                    lstAudSrcGameSounds[i].mute = true;
                }
            }
        }
        else 
        {
            // resume the detected target's sound by setting it to un-mute
            if (wasLoopActive)
            {
                wasLoopActive = false;
                audSrcMainLoop.Play();
            }
            if (wasGameOverActive)
            {
                wasGameOverActive = false;
                audSrcLevelEnds.Play();
            }

            // skip mute if sfx muted.
            for (int i = 0; i < lstAudSrcGameSounds.Count; i ++)
            {
                if ( lstAudSrcGameSounds[i] != null )
                {
                    // Each source goes back to the global effects setting, not to false, so
                    // effects stay silent while IsSFXMuted is set.
                    lstAudSrcGameSounds[i].mute = IsSFXMuted;
                }
            }
        }
    }

    internal void PlayUIButtonSound()
    {
        if (IsSFXMuted) { return; }
        // Plays the clip assigned in Awake on its own source, so it never interrupts music or end
        // clips.
        audSrcUISound.Play();
    }


    public void SwitchAudioByDetectedTarget(CustomTypes.TargetType trgType)
    {
        // return by preventing switch audio process 
       if (lastDetectedTarget == trgType) { return; }
        lastDetectedTarget = trgType;
        
        // The loop does not break, so if several containers share a target type the last one wins.
        // With no match the clips stay as they were, but the loop still restarts.
        for (int i = 0; i < lstAudioContainer.Count; i++)
        {
            if ( lstAudioContainer[i].targetType == trgType )
            {
                audSrcMainLoop.clip = lstAudioContainer[i].clpMainUI;
                clpMainUI = lstAudioContainer[i].clpMainUI;
                clplevel1Loop = lstAudioContainer[i].clpLoop1;
                clplevel2Loop = lstAudioContainer[i].clpLoop2;
                clplevel3Loop = lstAudioContainer[i].clpLoop3;
                clplevel4Loop = lstAudioContainer[i].clpLoop4;
                clpWin = lstAudioContainer[i].clpWin;
                clpGameOver = lstAudioContainer[i].clpLoos;
                clpTransition = lstAudioContainer[i].clpTransition;
            }
        }

        audSrcMainLoop.Play();
    }
  









    /// <summary>
    /// Fades out over duration but waits a fixed 1.16 s before swapping clips, so with the default
    /// 1.15 s the fade has just finished, while a longer duration means the swap happens mid-fade.
    /// Idle, and any type not listed in the switch, keeps the current clip. After 0.25 s plus delay
    /// the source restarts, the old fade is killed and, unless music is muted, the volume rises to
    /// 0.75 over duration.
    /// </summary>
    IEnumerator LerpMainLoopByType(CustomTypes.SoundLoopType soundLoopType, int delay = 0, float duration = 1.15f)
    {
        Debug.Log("<b>Clip with name : </b>"+soundLoopType.ToString());
        MainLoopLastTweener = audSrcMainLoop.DOFade(0.0f, duration);
        yield return new WaitForSeconds(1.16f);

        switch (soundLoopType)
        {
            case CustomTypes.SoundLoopType.MainMenu:
                audSrcMainLoop.clip = clpMainUI;
                break;

            case CustomTypes.SoundLoopType.Level1:
                audSrcMainLoop.clip = clplevel1Loop;
                break;

            case CustomTypes.SoundLoopType.Level2:
                audSrcMainLoop.clip = clplevel2Loop;
                break;

            case CustomTypes.SoundLoopType.Level3:
                audSrcMainLoop.clip = clplevel3Loop;
                break;

            case CustomTypes.SoundLoopType.Level4:
                audSrcMainLoop.clip = clplevel4Loop;
                break;
        }
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(delay);
        audSrcMainLoop.Play();

        MainLoopLastTweener.Kill();
        if (!IsMusicMuted)
        {
            MainLoopLastTweener = audSrcMainLoop.DOFade(0.75f, duration);
        }
    }


    IEnumerator LerpLevelTransition(int levelCount)
    {
        Debug.Log("LerpLevelTransitionLerpLevelTransitionLerpLevelTransition");
        // Stop cuts off the 1.55 s fade after 0.5 s while the tween keeps lowering the stopped
        // source's volume; the main loop is not restarted here.
        audSrcMainLoop.DOFade(0.0f, 1.55f);
        yield return new WaitForSeconds(0.5f);
        audSrcMainLoop.Stop();

        if (!IsSFXMuted)
        {
            audSrcLevelEnds.clip = clpTransition;
            audSrcLevelEnds.Play();
            // The transition clip fades up in 0.1 s; after 2 s it is stopped right after its 0.01
            // s fade is started.
            audSrcLevelEnds.DOFade(0.75f, 0.1f);
        }

        yield return new WaitForSeconds(2.0f);
        audSrcLevelEnds.DOFade(0.0f, 0.01f);
        audSrcLevelEnds.Stop();



    }



    IEnumerator LerpGameOverAudio()
    {
        // The music fades over 1.25 s while the end clip starts at 0.5 s and fades in over 0.65 s,
        // so the two overlap; the music source keeps playing at volume 0.
        audSrcMainLoop.DOFade(0.0f,1.25f);
        yield return new WaitForSeconds(0.5f);

        audSrcLevelEnds.clip = clpGameOver;
        audSrcLevelEnds.Play();
        audSrcLevelEnds.DOFade(0.75f, 0.65f);
    }
    IEnumerator LerpGameWinAudio()
    {
        audSrcMainLoop.DOFade(0.0f, 1.25f);
        yield return new WaitForSeconds(0.5f);

        audSrcLevelEnds.clip = clpWin;
        audSrcLevelEnds.Play();
        audSrcLevelEnds.DOFade(0.75f, 0.65f);
    }
    /// <summary>
    /// Resetting the end source's volume to 0 makes the next end clip fade in from silence. After
    /// 0.1 s the music restarts from its beginning and fades to 0.75 without checking IsMusicMuted.
    /// </summary>
    IEnumerator LerpLevelReplay()
    {
        audSrcLevelEnds.Stop();
        audSrcLevelEnds.volume = 0.0f;
        yield return new WaitForSeconds(0.1f);
        audSrcMainLoop.Stop();
        audSrcMainLoop.Play(); 
        audSrcMainLoop.DOFade(0.75f, 1.5f); 
    }
    public void MuteMusic()
    {
        // Uses AudioSource.mute rather than IsMusicMuted, so fades keep running underneath and the
        // level is audible again after UnMuteMusic.
        audSrcMainLoop.mute = true;
    }


    public void UnMuteMusic()
    {
        audSrcMainLoop.mute = false;
    }

    public void MuteSFX()
    {
        Debug.Log("<b>Muting Sound Effects</b>");
        for (int i = 0; i < lstAudSrcGameSounds.Count; i++)
        {
            // Sources in the list are compared against the main loop so that music mute stays
            // separate from SFX mute; destroyed sources read as null and are skipped.
            if (lstAudSrcGameSounds[i] != null && lstAudSrcGameSounds[i] != audSrcMainLoop)
            {
                lstAudSrcGameSounds[i].mute = true;
            }
        }
        IsSFXMuted = true;
    }

    public void UnMuteSFX()
    {
        Debug.Log("<b>UnMuting Sound Effects</b>");
        for (int i = 0; i < lstAudSrcGameSounds.Count; i++)
        {
            if (lstAudSrcGameSounds[i] != null && lstAudSrcGameSounds[i] != audSrcMainLoop)
            {
                lstAudSrcGameSounds[i].mute = false;
            }
        }
        IsSFXMuted = false;
    }

    public void RemoveAllAudioSources()
    {
        // Drops the references only; the sources keep playing with their current mute state.
        lstAudSrcGameSounds.Clear();
    }
}
