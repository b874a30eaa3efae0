/*
 * Persistent music player that maps level names to clips through per-world tables. Awake adds a
 * looping AudioSource and a 250 Hz low-pass filter and keeps the object across scene loads.
 * PlayMusic sets the starting volume, SetMusicClip picks the first matching clip, and playback
 * restarts only when the clip changes. Update fades the volume in up to Grid.MusicVolume and turns
 * the filter on or off from Grid.m_muffleTheMusic.
 */
using System;
using UnityEngine;

public class MusicFiles : MonoBehaviour
{
	/// <summary>
	/// One level-name/clip pair, serializable so the tables can be filled in the inspector.
	/// </summary>
	[Serializable]
	public class MusicConfig
	{
		public string     m_levelName;
		public AudioClip  m_audioClip;
	}
	
	public MusicConfig[] m_otherAudios;
	public MusicConfig[] m_midgardAudios;
	public MusicConfig[] m_muspellAudios;
	public MusicConfig[] m_jotunheimAudios;
	public MusicConfig[] m_niefelheimAudios;
	public MusicConfig[] m_helAudios;
	public MusicConfig[] m_vanaheimAudios;
	public MusicConfig[] m_alfheimAudios;
	public MusicConfig[] m_svartalfheimAudios;
	public MusicConfig[] m_asgardAudios;
	public MusicConfig[] m_poemAudios;
	
	/// <summary>
	/// Clip chosen by the previous PlayMusic call, compared against the new one to decide whether
	/// to restart playback.
	/// </summary>
	private AudioClip	m_currentClip;
	
	/// <summary>
	/// Awake replaces both of these with components added to the game object, so MusicAudioSource
	/// refers to the playing source only after Awake.
	/// </summary>
	AudioSource m_audioSource = new AudioSource();
	AudioLowPassFilter m_lowPassFilter = new AudioLowPassFilter();
	
	public AudioSource MusicAudioSource
	{
		get { return m_audioSource; }
	}
	
	#region MonoBehaviour methods
	
	void Awake()
	{
		m_audioSource = gameObject.AddComponent<AudioSource>();
		m_audioSource.loop = true;
		
		m_lowPassFilter = gameObject.AddComponent<AudioLowPassFilter>();
		m_lowPassFilter.cutoffFrequency = 250f;
		
		// Keeps the player alive across scene loads, so a track that is not replaced continues
		// playing.
		DontDestroyOnLoad(transform.gameObject);
	}
	
	void Start ()
	{
	}
	
	/// <summary>
	/// True while a fade-in is pending. It is cleared once the volume reaches Grid.MusicVolume.
	/// </summary>
	bool m_isStart = true;
	// Update is called once per frame
	void Update ()
	{
		if (m_isStart && m_audioSource.volume < Grid.MusicVolume)
			m_audioSource.volume += Mathf.Clamp01(Time.deltaTime / Grid.m_fadeDuration);
		
		// Also runs when no fade is pending, so a volume already at or above the target ends any
		// fade-in.
		if (m_audioSource.volume >= Grid.MusicVolume)
			m_isStart = false;

		
		if (!Grid.m_muffleTheMusic)
		{
			m_lowPassFilter.enabled = false;
		}
		else
		{
			m_lowPassFilter.enabled = true;
		}
	}
	
	#endregion
	
	public void PlayMusic(string levelName, bool isToFade)
	{
		// A pending demuffle request clears muffling as soon as the next track is requested.
		if (Grid.m_demuffleMusicOnNextTrack)
		{
			Grid.m_muffleTheMusic = false;
			Grid.m_demuffleMusicOnNextTrack = false;
		}
		
		// With fading, playback starts from silence and Update raises the volume; without it,
		// playback starts at full music volume.
		if(isToFade)
		{
			m_isStart = true;
			m_audioSource.volume = 0;
		}
		else
		{
			m_audioSource.volume = Grid.MusicVolume;
		}
			
		SetMusicClip(levelName);
		// If the level resolves to the clip already playing, or matches nothing, the clip keeps
		// playing from its current position and only the volume is reset.
		if(m_currentClip != m_audioSource.clip)
			m_audioSource.Play();
		m_currentClip = m_audioSource.clip;
	}
	
	/// <summary>
	/// Searches the tables in a fixed order and stops at the first case-sensitive name match. If no
	/// entry matches, the current clip stays unchanged.
	/// </summary>
	private void SetMusicClip(string levelName)
	{
		foreach (MusicConfig musicConfig in m_otherAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_midgardAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_muspellAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_jotunheimAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_niefelheimAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_helAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_vanaheimAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_alfheimAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_svartalfheimAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_asgardAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
		
		foreach (MusicConfig musicConfig in m_poemAudios)
		{
			if (musicConfig.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = musicConfig.m_audioClip;
				return;
			}
		}
	}
	
	/// <summary>
	/// Logs one message for each entry in the eleven tables whose clip is unset.
	/// </summary>
	private void CheckAudioClips()
	{
		foreach (MusicConfig musicConfig in m_otherAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_midgardAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_muspellAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_jotunheimAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_niefelheimAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_vanaheimAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_helAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_alfheimAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_svartalfheimAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_asgardAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
		
		foreach (MusicConfig musicConfig in m_poemAudios)
		{
			if (musicConfig.m_audioClip == null)
			{
				Debug.Log("Error on MusicFiles: missing audio clip for level " + musicConfig.m_levelName);
			}
		}
	}
	
}
