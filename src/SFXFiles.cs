/*
 * Plays named clips from m_sfxAudios through AudioSource components added to this GameObject,
 * caching one per name and tag. PlaySFX looks up the config, reuses or creates the source, and
 * sets clip, loop and volume scaled by Grid.SFXVolume; the random and loop variants route through
 * it. While Grid.m_fadeOutTheSound is set, cached sources fade each frame until all are silent,
 * then stop and clear the flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class SFXFiles : MonoBehaviour
{
	[System.Serializable]
	public class SFXConfig
	{
		public string     m_sfxName;
		public AudioClip  m_audioClip;
		public bool       m_isLoop;
	}
	
	public SFXConfig[] m_sfxAudios;
	
	// one audio source per sound name and tag
	private Dictionary<string, AudioSource> m_audioSources = new Dictionary<string, AudioSource>();
	
	// while Grid.m_fadeOutTheSound is set the sounds fade as Music fades the music; once silent they stop
	void Update ()
	{
		if (!Grid.m_fadeOutTheSound)
			return;
		
		bool isSilent = true;
		foreach (AudioSource audioSource in m_audioSources.Values)
		{
			// Each frame removes the elapsed fraction of m_fadeDuration, so full volume reaches
			// zero in about that time.
			audioSource.volume -= Mathf.Clamp01(Time.deltaTime / Grid.m_fadeDuration);
			isSilent = isSilent && audioSource.volume <= 0;
		}
		
		if (isSilent)
		{
			foreach (AudioSource audioSource in m_audioSources.Values)
				audioSource.Stop();
			Grid.m_fadeOutTheSound = false;
		}
	}
	
	public void PlaySFX(string sfxName, string tag = null, bool isToRestart = false, AudioSource audioSource = null, float volume = 1f)
	{
		SFXConfig sfxConfig = GetSFXConfig(sfxName);
		if (sfxConfig == null)
		{
			Debug.Log("SFXFiles | Problems playing sound: " + sfxName);
			return;
		}
		
		// A null tag still gives a key ending in the slash; a passed-in source is used but never
		// cached, so StopSFX and the fade skip it.
		if (audioSource == null && !m_audioSources.TryGetValue(sfxName + "/" + tag, out audioSource))
		{
			audioSource = gameObject.AddComponent<AudioSource>();
			m_audioSources[sfxName + "/" + tag] = audioSource;
		}
		
		// The same clip already playing is left running unless isToRestart is set.
		if (audioSource.isPlaying && audioSource.clip == sfxConfig.m_audioClip && !isToRestart)
			return;
		
		audioSource.clip = sfxConfig.m_audioClip;
		audioSource.loop = sfxConfig.m_isLoop;
		audioSource.volume = volume * Grid.SFXVolume;
		audioSource.Play();
	}
	
	public void PlaySFXRandom(string[] sfxNames, string tag = null, bool isToRestart = false, AudioSource audioSource = null, float volume = 1f)
	{
		PlaySFX(sfxNames[UnityEngine.Random.Range(0, sfxNames.Length)], tag, isToRestart, audioSource, volume);
	}
	
	public void PlayLoopSFX(AudioSource audioSource, string sfxName)
	{
		PlaySFX(sfxName, null, false, audioSource, 1f);
		// Forces looping even when the config's m_isLoop is false.
		audioSource.loop = true;
	}
	
	public void StopSFX(string sfxName, string tag = null)
	{
		AudioSource audioSource;
		if (m_audioSources.TryGetValue(sfxName + "/" + tag, out audioSource))
			audioSource.Stop();
	}
	
	private SFXConfig GetSFXConfig(string sfxName)
	{
		foreach (SFXConfig sfxConfig in m_sfxAudios)
		{
			if (sfxConfig.m_sfxName == sfxName)
				return sfxConfig;
		}
		return null;
	}
}
