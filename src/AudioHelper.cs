/*
 * Plays music and one-shot effects and fades them. Awake registers the manager as inst, keeps it
 * across scene loads, and merges the six effect arrays into one lookup keyed by enum value.
 * PlaySound and PlayAnimationSound resolve a clip for PlaySfx, which reuses an idle AudioSource or
 * adds a new one. PlayBGM either switches audioSourceBGM directly or starts FadeOut, which plays
 * the track left in nextBGM once the music is silent. EnvironmentalSound objects register in
 * EnvironmentalSounds so that SwitchSFX can fade them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
#region outside class
[Serializable]
public class BaseSFX
{
	public string Name;
	public AudioClip Audio;
}

[Serializable]
public class CommonSFX:BaseSFX
{
	public COMMON_SOUNDS SFXEnum;
}

[Serializable]
public class AdventureSFX:BaseSFX
{
	public ADVENTURE_SOUNDS SFXEnum;
}

[Serializable]
public class GameplaySFX:BaseSFX
{
	public GAMEPLAY_SOUNDS SFXEnum;
}

[Serializable]
public class BoosterSFX:BaseSFX
{
	public BOOSTER_SOUNDS SFXEnum;
}

[Serializable]
public class BossSFX:BaseSFX
{
	public BOSS_SOUNDS SFXEnum;
}

[Serializable]
public class ComboSFX:BaseSFX
{
	public COMBO_STREAK SFXEnum;
}

public class SoundFXAttribute : PropertyAttribute 
{
    public readonly bool ShouldShowEnums;
	
    public SoundFXAttribute(bool ShouldShowEnums) 
    {
	    this.ShouldShowEnums = ShouldShowEnums;
    }
}
#endregion

public class AudioManager : MonoBehaviour
{
	public static AudioManager inst;
	
	public AudioClip[] bgm;
	[SoundFXAttribute(false)]
	public CommonSFX[] CommonSounds;
	[SoundFXAttribute(false)]
	public AdventureSFX[] AdventureSounds;	
	[SoundFXAttribute(false)]
	public GameplaySFX[] GameplaySounds;	
	[SoundFXAttribute(false)]
	public BoosterSFX[] BoosterSounds;	
	[SoundFXAttribute(false)]
	public BossSFX[] BossSounds;	
	[SoundFXAttribute(false)]
	public ComboSFX[] ComboSounds;		

	public BaseSFX[] AnimationSounds;

	public List<EnvironmentalSound> EnvironmentalSounds;

	public GameObject AudioSourceHolder;
	
	public AudioSource audioSourceBGM;
	private List<AudioSource> audioList = new List<AudioSource>();
	
	private Dictionary<int,BaseSFX> allSounds = new Dictionary<int,BaseSFX>();
	
	private BGM nextBGM =  BGM.NONE;
	private bool isFadingBGM;
	/// <summary>
	/// The four variants that PlayCubeCombineSound rotates through; its random index range of 0 to
	/// 3 assumes exactly four entries.
	/// </summary>
	private static readonly GAMEPLAY_SOUNDS[] cubeCombineSounds = { 
        GAMEPLAY_SOUNDS.CubeCombineVar01, 
        GAMEPLAY_SOUNDS.CubeCombineVar02,
        GAMEPLAY_SOUNDS.CubeCombineVar03, 
        GAMEPLAY_SOUNDS.CubeCombineVar04 };
	
	/// <summary>
	/// Combine variants already played in the current round of four; the list is cleared once all
	/// four have played.
	/// </summary>
	private List<int> playedeCombineSound;
	private Dictionary<string,AudioClip> animationSoundsLookup;
	
	void Awake()
	{
		inst = this;

		DontDestroyOnLoad(gameObject);

		// Dictionary.Add throws on a repeated key, so the integer values of all six sound enums
		// must differ and no value may appear twice across the arrays.
		foreach(CommonSFX m in CommonSounds)
			allSounds.Add((int)m.SFXEnum,m);
		
		foreach(AdventureSFX m in AdventureSounds)
			allSounds.Add((int)m.SFXEnum,m);
		
		foreach(GameplaySFX m in GameplaySounds)
			allSounds.Add((int)m.SFXEnum,m);
		
		foreach(BoosterSFX m in BoosterSounds)
			allSounds.Add((int)m.SFXEnum,m);
		
		foreach(BossSFX m in BossSounds)
			allSounds.Add((int)m.SFXEnum,m);
		
		foreach(ComboSFX m in ComboSounds)
			allSounds.Add((int)m.SFXEnum,m);
		
		playedeCombineSound = new List<int>();
		animationSoundsLookup = new Dictionary<string, AudioClip>();
		// Entries with no clip are skipped; two entries with the same Name would throw on Add.
		foreach(BaseSFX m in AnimationSounds)
		{
			if(m.Audio == null) continue;

			animationSoundsLookup.Add(m.Name, m.Audio);
		}
	}
	
	#region SFX
	public void PlaySound(int soundID, float delay = 0)
	{
		BaseSFX sound;
		if(allSounds.TryGetValue(soundID, out sound))
		{
			if(sound.Audio != null)
				PlaySfx(sound.Audio, delay);
		}
	}
	
	public void PlayAnimationSound(string clipName)
	{
		AudioClip clip;
		if(animationSoundsLookup.TryGetValue(clipName, out clip))
		{
			PlaySfx(clip, 0);			
		}
		else
		{
			Debug.LogError("error in PlayAnimationSound - invalid audio clip name: " + clipName);
		}
	}
	
	/// <summary>
	/// Example: after Var01 and Var03 have played, drawing Var01 recurses until Var02 or Var04 is
	/// drawn; once all four have played, the list resets and a new round begins.
	/// </summary>
	public void PlayCubeCombineSound()
	{
		if (playedeCombineSound.Count < 4)
		{
			int random = UnityEngine.Random.Range(0,4);
			int newCombineSound =(int) cubeCombineSounds[random];
			if (playedeCombineSound.Exists(s => s == newCombineSound) == true)
			{				/*this sound already played, play another*/
				PlayCubeCombineSound();
			}
			else
			{	//this is a new sound, so play it
				PlaySound(newCombineSound);
				playedeCombineSound.Add(newCombineSound);
			}
		}
		else
		{
			playedeCombineSound = new List<int>();
			PlayCubeCombineSound();
		}
	}

	/// <summary>
	/// The pool grows to the largest number of effects playing at once and never shrinks; without
	/// GameSetting.inst, a reused source keeps its last volume.
	/// </summary>
	private void PlaySfx(AudioClip clip,float delay)
	{
		AudioSource audiosource = audioList.Find( m => !m.isPlaying);
		
		if(audiosource == null)
		{
			audiosource = AudioSourceHolder.AddComponent<AudioSource>();
			audioList.Add(audiosource);
		}
		
		audiosource.clip = clip;
		audiosource.loop = false;
		if(GameSetting.inst != null)
			audiosource.volume = GameSetting.inst.soundOn?1:0;
		
		if (delay > 0)
		{
			audiosource.PlayDelayed(delay);
		}
		else
		{
			audiosource.Play();
		}
	}
	#endregion
	
	#region BGM
	/// <summary>
	/// Does nothing if the source is already playing, which is why PlayBGM and FadeOut call Stop
	/// first.
	/// </summary>
	private void Play(AudioSource audioSource, AudioClip clip, bool loop)
	{
		if (audioSource != null  && audioSource.enabled == true && !audioSource.isPlaying)
		{
			audioSource.clip = clip;
			audioSource.loop = loop;
			audioSource.volume = 1;
			if (audioSource.enabled == true)
			{
				audioSource.Play();
			}

		}
	}
	
	/// <summary>
	/// sometime bgm cannot switch position with camera. i dont know why.
	/// so we have to manually set the current position to it
	/// </summary>
	public void UpdatePosition()
	{
		transform.position = new Vector3(Camera.main.transform.position.x + Screen.width / 2f ,Camera.main.transform.position.y + Screen.height / 2f, Camera.main.transform.position.z);
	}
	
	/// <summary>
	/// Requesting the track already stored in nextBGM is ignored; bgm is indexed by the BGM value,
	/// so the array order must follow the enum.
	/// </summary>
	public void PlayBGM(BGM id, bool toFade = true)
	{
		if(nextBGM != id)
		{
			//if toFade try to fade it..
			if(!toFade || (toFade && !FadeOutBGM()))
			{
				audioSourceBGM.Stop();
				audioSourceBGM.volume = 1;
				Play(audioSourceBGM,bgm[(int)id],true);
				audioSourceBGM.volume = GameSetting.inst.musicOn?1:0;
			}
			
			// Must come after FadeOutBGM, which clears nextBGM; the running FadeOut reads this
			// value when it finishes and starts this track.
			nextBGM = id;
		}
	}

	/// <summary>
	/// Fades only when the volume is exactly 1 and music is playing; a muted or faded track returns
	/// false, so PlayBGM switches immediately.
	/// </summary>
	public bool FadeOutBGM()
	{
		nextBGM = BGM.NONE;
		
		if(audioSourceBGM != null && audioSourceBGM.volume == 1 && audioSourceBGM.isPlaying)
		{
			StartCoroutine(FadeOut(audioSourceBGM));
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// t grows by 0.7 per second, so the fade ends after about 1.4 seconds; each frame moves the
	/// volume a fraction t squared of the remaining way to zero.
	/// </summary>
	private IEnumerator FadeOut(AudioSource audioSource)
	{
		float t = 0;
		
		while( audioSource.volume > 0)
		{
			t+= Time.deltaTime * 0.7f;
			
			if( t < 1)
			{
				audioSource.volume = Mathf.Lerp(audioSource.volume,0.0f, t*t);	
			}
			else
			{
				audioSource.volume = 0;
				t = 1;
			}
			yield return 0;
		}
		
		audioSource.Stop();
		audioSource.volume = 1;
		
		if(nextBGM != BGM.NONE)
		{
			Play(audioSource, bgm[(int)nextBGM], true);
			
			if(audioSource == audioSourceBGM)
				audioSource.volume = GameSetting.inst.musicOn?1:0;
		}
	}
	#endregion
	
	/// <summary>
	/// Resuming sets t to -1 so the fade-in holds silence before ramping up; if a fade-in is
	/// already running, resetting t restarts it instead of starting a second coroutine.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
        if (GameSetting.inst != null)
        {
		    if(pause)
		    {
			    audioSourceBGM.volume = 0;
			    Debug.Log("pause");
		    }
		    else
		    {
			    Debug.Log("resume");
			    if(!isFadingBGM)
			    {
				    t = -1;
				    isFadingBGM = true;
				    StartCoroutine(FadeInBGM());
			    }
			    else
			    {
				    t = -1;
			    }
		    }
        }
	}

	/// <summary>
	/// when load a popup eg choose level lAucnh screen, the sound came up almost instantly,
	/// therefore this function is being made.
	/// this function only works when the volume is zero.
	/// </summary>
	public void StartFadeInBGM()
	{
		// Starts only when the music is silent; otherwise t is set to -1, which restarts a fade-in
		// already in progress.
		if(!isFadingBGM && audioSourceBGM.volume == 0)
		{
			t = -1;
			isFadingBGM = true;
			StartCoroutine(FadeInBGM());
		}
		else
		{
			t = -1;
		}
	}

	public void PauseBGM()
	{
		if (GameSetting.inst.musicOn)
		{
			audioSourceBGM.volume = 0;
		}
	}

	/// <summary>
	/// Ignored while FadeInBGM runs, because that coroutine sets the volume every frame from
	/// GameSetting.inst.musicOn.
	/// </summary>
	public void SwicthBGM(bool isOn)
	{
		if(!isFadingBGM)
		{
			if (isOn)
			{
				audioSourceBGM.volume = 1;
			}
			else
			{
				audioSourceBGM.volume = 0;
			}
		}
	}

	public void SwitchSFX(bool isOn)
	{
		foreach (var sound in EnvironmentalSounds)
		{
			if (isOn)
			{
				sound.TurnOn();
			}
			else
			{
				sound.TurnOff();
			}
		}
	}
	/// <summary>
	/// Fade-in progress shared by FadeInBGM, OnApplicationPause and StartFadeInBGM.
	/// </summary>
	float t = 0f;
	private IEnumerator FadeInBGM()
	{
		audioSourceBGM.volume = 0.001f;
		// Example from t = -1 with music on: t rises by 0.5 per second, so the volume stays 0 for
		// about two seconds, then follows t squared, reaching 0.25 at t = 0.5, and is set to full
		// at t = 1, about four seconds in.
		while(t < 1)
		{
			t+= Time.deltaTime* 0.5f;
			
			if( t < 0)
			{
				audioSourceBGM.volume = 0f;	
			}
			else if( t < 1)
			{
				if (GameSetting.inst.musicOn)
				{
					audioSourceBGM.volume = Mathf.Lerp(0f, 1f, t*t);
				}
				else
				{
					audioSourceBGM.volume = 0;
				}
			}
			else
			{
				if (GameSetting.inst.musicOn)
				{
					audioSourceBGM.volume = 1;
				}
				else
				{
					audioSourceBGM.volume = 0;
				}
			}
			yield return 0;
		}
		
		isFadingBGM = false;
	}
}


/// <summary>
/// This is a script to be added to a gameobject to be able to have control over
/// its AudioSource. This script is added to the environmental audio sources
/// </summary>
public class EnvironmentalSound : MonoBehaviour
{
    private AudioSource audioSource;
	/// <summary>
	/// Volume change per second: 1 while fading in, -1 while fading out, 0 when idle.
	/// </summary>
	private float fade;

	private void Start()
	{
		audioSource = GetComponent<AudioSource>();
        audioSource.maxDistance = audioSource.maxDistance * Main.APP_SCALE;
		AudioManager.inst.EnvironmentalSounds.Add(this);
		// Starts a one-second fade to silence rather than muting at once.
		if (!GameSetting.inst.soundOn)
		{
			TurnOff();
		}
	}

	private void OnDestroy()
	{
		AudioManager.inst.EnvironmentalSounds.Remove(this);
	}

	private void Update()
	{
		if (Mathf.Approximately(fade, 0))
		{
			return;
		}

		// 1 second fade
		float target = Mathf.Clamp(audioSource.volume + fade * Time.deltaTime, 0, 1);
		audioSource.volume = target;

		if ( (Mathf.Approximately(target, 1) && fade > float.Epsilon) ||
		     (Mathf.Approximately(target, 0) && fade < float.Epsilon) )
		{
			fade = 0;
		}
	}

	public void TurnOn()
	{
		fade = 1;
	}

	public void TurnOff()
	{
		fade = -1;
	}
}
