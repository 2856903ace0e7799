/*
 * Keeps a pool of AudioSources on its own object, addressed by index, for playing, stopping,
 * muting, fading and pitching sounds. Awake creates NumOfAudioSources + 1 sources, registers each
 * with GeneralAudioManager, and sets the AudSrcType.CrocChatSrc source to loop. The calls that
 * start or unmute sound return early while GeneralAudioManager reports sound effects muted. The
 * array is static, so a later Awake replaces it for every caller.
 */
using UnityEngine;
using DG.Tweening;
using randDemoConstrants;




public class SoundManager : MonoBehaviour
{
	#region Instance Part
	/// <summary>
	/// Every method indexes this array directly, so an index above NumOfAudioSources throws.
	/// </summary>
	static AudioSource[] Arr_AudioSrc = null;

	
	public int NumOfAudioSources = 5;
	public AudioClip Loop0;
	public AudioClip Loop0_4;


	public bool isSoundMutedAnyWhere;

	
	static SoundManager instance;

	public static SoundManager Instance 
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(SoundManager)) as SoundManager;
			}
			return instance;
		}
	}

	#region  Global Methods

	void Awake()
	{
		// Indexes run 0 to NumOfAudioSources inclusive. The looping source below requires
		// NumOfAudioSources to be at least AudSrcType.CrocChatSrc.
		Arr_AudioSrc = new AudioSource[NumOfAudioSources + 1];
		
		for (int i = 0; i <= NumOfAudioSources; i++) 
		{	
			Arr_AudioSrc [i] = this.gameObject.AddComponent<AudioSource> ();
			Arr_AudioSrc [i].playOnAwake = false;
            GeneralAudioManager.Instance.AddGameAudioSource(Arr_AudioSrc[i]);
		}
		Arr_AudioSrc [AudSrcType.CrocChatSrc].loop = true;

	}


	public void PlaySound (AudioClip audioClip , int audSrc , float vol)
	{
		// The clip is assigned even when effects are muted, so a later RestoreAudSrc plays it.
		Arr_AudioSrc [audSrc].clip = audioClip;
        if (GeneralAudioManager.Instance.IsSFXMuted)
            return;
		Arr_AudioSrc [audSrc].volume = vol; 
		Arr_AudioSrc [audSrc].Play ();
	}





	#endregion





	public void MuteSounds ()
	{
		// Starts at 1, so source 0 is never muted here or unmuted by RestoreSounds.
		for (int i = 1; i < Arr_AudioSrc.Length; i++) 
		{
			Arr_AudioSrc [i].mute = true;
		}
		
		
		Set_IsSoundMutedAnyWhere (true);
	}
	
	public void RestoreSounds ()
	{
        if (GeneralAudioManager.Instance.IsSFXMuted)
            return;
		for (int i = 1; i < Arr_AudioSrc.Length; i++) 
		{	
			Arr_AudioSrc [i].mute = false;
		}
		
		
		Set_IsSoundMutedAnyWhere (false);
		
	}

	void Set_IsSoundMutedAnyWhere (bool isSoundOff)
	{
		isSoundMutedAnyWhere = isSoundOff;
	}	
	public void StopAudSrc (int audnum)
	{
		Arr_AudioSrc [audnum].Stop ();
	}
	
	public void RestoreAudSrc (int audnum)
	{
        if (GeneralAudioManager.Instance.IsSFXMuted)
            return;
		Arr_AudioSrc [audnum].Play ();
	}
	
	public void MuteAudSrc (int audnum)
	{
		Arr_AudioSrc [audnum].mute = true;
	}
	
	public void UnMuteAudSrc (int audnum)
	{
        if (GeneralAudioManager.Instance.IsSFXMuted)
            return;
		Arr_AudioSrc [audnum].mute = false;
	}
	
	public void FadeInAudSrc (int audnum)
	{
        if (GeneralAudioManager.Instance.IsSFXMuted)
            return;
		// DOTween fade to volume 0.8 over one second.
		Arr_AudioSrc [audnum].DOFade (0.8f, 1.0f);
	}
	
	public void FadeOutAudSrc (int audnum)
	{
		// Fading to zero leaves the source playing at volume 0.
		Arr_AudioSrc [audnum].DOFade (0, 1.0f);
	}
	
	public void ChangePitch (int AudioSourceNum , float value)
	{
		Arr_AudioSrc [AudioSourceNum].pitch = value;
	}

	#endregion
}
