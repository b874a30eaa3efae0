/*
 * Plays one looping ambient clip per level on an AudioSource it adds to its own object, and
 * survives scene loads so music can carry across levels. PlayAmbient looks up the clip for a level
 * name in the per-world MusicConfig arrays and resets the volume to zero. Update then fades the
 * volume up to Grid.AmbientVolume and keeps a low-pass filter on while Grid.m_muffleTheMusic is
 * set.
 */
using UnityEngine;
using System;

public class AmbientFiles : MonoBehaviour {
	/// <summary>
	/// Inspector entry pairing a level name with its clip. Names are compared with string.Equals,
	/// so a match must be exact and case-sensitive.
	/// </summary>
	[System.Serializable]
	public class MusicConfig
	{
		public string m_levelName;
		public AudioClip m_audioClip;
	}
	
	public MusicConfig[] m_midgardAudios;
	public MusicConfig[] m_muspellAudios;
	public MusicConfig[] m_jotunheimAudios;
	public MusicConfig[] m_niefelheimAudios;
	public MusicConfig[] m_helAudios;
    public MusicConfig[] m_vanaheimAudios;
    public MusicConfig[] m_alfheimAudios;
    public MusicConfig[] m_svartalfheimAudios;
    public MusicConfig[] m_asgardAudios;
	 
	/// <summary>
	/// Clip left current by the previous PlayAmbient; the newly chosen clip is compared with it to
	/// decide whether to start playback.
	/// </summary>
	private AudioClip m_currentClip;
	private AudioSource m_audioSource = new AudioSource();
	private AudioLowPassFilter m_lowPassFilter = new AudioLowPassFilter();
	
	/// <summary>
	/// True while fading in. PlayAmbient sets it, and Update clears it once the volume reaches the
	/// target.
	/// </summary>
	private bool m_isStart = true;
	
	public AudioSource AmbientAudioSource
	{
		get {return m_audioSource;}
	}
	
	void Awake()
	{
		m_audioSource = gameObject.AddComponent<AudioSource>();
		m_audioSource.loop = true;
		
		m_lowPassFilter= gameObject.AddComponent<AudioLowPassFilter>();
		// A 250 Hz cutoff keeps only low frequencies. The filter stays on the object, and Update
		// only enables or disables it.
		m_lowPassFilter.cutoffFrequency = 250;
		
		DontDestroyOnLoad(this.transform.gameObject);//persist
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each frame adds deltaTime / m_fadeDuration, clamped to at most 1; a 2 s fade at 60 fps
		// adds about 0.0083 per frame. The last step can overshoot the target slightly.
		if(m_isStart && m_audioSource.volume < Grid.AmbientVolume)
		{
			m_audioSource.volume += Mathf.Clamp01(Time.deltaTime / Grid.m_fadeDuration);
		}
		
		if(m_audioSource.volume >= Grid.AmbientVolume)
		{
			m_isStart = false;
		}
		
		if(!Grid.m_muffleTheMusic)
		{
			m_lowPassFilter.enabled = false;
		}
		else
		{
			m_lowPassFilter.enabled = true;
		}
	}
	
	public void PlayAmbient(string levelName)
	{
		// The volume drops to zero on every call, so even when the same clip keeps playing it
		// fades in again.
		m_isStart = true;
		m_audioSource.volume = 0.0f;
		
		SetAmbientClip(levelName);
		
		// Play restarts the clip from the beginning, so it is skipped when the chosen clip equals
		// the previous one. If no config matched, the old clip stays assigned and is not
		// restarted.
		if(m_currentClip != m_audioSource.clip)//to avoid replays
		{
			m_audioSource.Play();
		}
		
		m_currentClip = m_audioSource.clip;
	}
	
	private void SetAmbientClip(string levelName)
	{
		// The arrays are searched in this fixed order and the first matching name wins, so a level
		// listed twice uses the earlier world's clip.
		foreach(MusicConfig config in m_midgardAudios)
		{
			if(config.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = config.m_audioClip;
				return;
			}
		}
	
		foreach(MusicConfig config in m_muspellAudios)
		{
			if(config.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = config.m_audioClip;
				return;
			}
		}
		
		foreach(MusicConfig config in m_jotunheimAudios)
		{
			if(config.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = config.m_audioClip;
				return;
			}
		}
		
		foreach(MusicConfig config in m_niefelheimAudios)
		{
			if(config.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = config.m_audioClip;
				return;
			}
		}
		
		foreach(MusicConfig config in m_helAudios)
		{
			if(config.m_levelName.Equals(levelName))
			{
				m_audioSource.clip = config.m_audioClip;
				return;
			}
		}
		
		foreach(MusicConfig config in m_vanaheimAudios)
        {
            if (config.m_levelName.Equals(levelName))
            {
                m_audioSource.clip = config.m_audioClip;
                return;
            }
        }

		foreach(MusicConfig config in m_alfheimAudios)
        {
            if (config.m_levelName.Equals(levelName))
            {
                m_audioSource.clip = config.m_audioClip;
                return;
            }
        }
		
		foreach(MusicConfig config in m_svartalfheimAudios)
        {
            if (config.m_levelName.Equals(levelName))
            {
                m_audioSource.clip = config.m_audioClip;
                return;
            }
        }

		foreach(MusicConfig config in m_asgardAudios)
        {
            if (config.m_levelName.Equals(levelName))
            {
                m_audioSource.clip = config.m_audioClip;
                return;
            }
        }

		// Reached only when no entry matched. The message appears only if no clip was ever
		// assigned; otherwise the previous level's clip stays in place without a message.
		if(m_audioSource.clip == null)
		{
			Debug.Log("AmbientFiles | Problems playing ambient on level: "+levelName);
		}
		return;
	}
	
	private void CheckAudioClips()
	{
		foreach(MusicConfig config in m_midgardAudios)
		{
			if(config.m_audioClip == null)
				Debug.Log("Error on AmbientFiles: missing audio clip for level "+config.m_levelName);
		}
		foreach(MusicConfig config in m_muspellAudios)
		{
			if(config.m_audioClip == null)
				Debug.Log("Error on AmbientFiles: missing audio clip for level "+config.m_levelName);
		}
		foreach(MusicConfig config in m_jotunheimAudios)
		{
			if(config.m_audioClip == null)
				Debug.Log("Error on AmbientFiles: missing audio clip for level "+config.m_levelName);
		}
		foreach(MusicConfig config in m_niefelheimAudios)
		{
			if(config.m_audioClip == null)
				Debug.Log("Error on AmbientFiles: missing audio clip for level "+config.m_levelName);
		}
		foreach(MusicConfig config in m_vanaheimAudios)
		{
			if(config.m_audioClip == null)
				Debug.Log("Error on AmbientFiles: missing audio clip for level "+config.m_levelName);
		}
		foreach(MusicConfig config in m_helAudios)
		{
			if(config.m_audioClip == null)
				Debug.Log("Error on AmbientFiles: missing audio clip for level "+config.m_levelName);
		}
		foreach(MusicConfig config in m_alfheimAudios)
        {
            if (config.m_audioClip == null)
                Debug.Log("Error on AmbientFiles: missing audio clip for level " + config.m_levelName);
        }
        foreach (MusicConfig config in m_svartalfheimAudios)
        {
            if (config.m_audioClip == null)
                Debug.Log("Error on AmbientFiles: missing audio clip for level " + config.m_levelName);
        }
        foreach (MusicConfig config in m_asgardAudios)
        {
            if (config.m_audioClip == null)
                Debug.Log("Error on AmbientFiles: missing audio clip for level " + config.m_levelName);
        }

	}
}
