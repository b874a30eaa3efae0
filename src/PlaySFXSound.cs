/*
 * Plays one randomly chosen clip on its own AudioSource at the SFX volume. As an emitter, it
 * subscribes to fluid particle emission and fades its sound out when the emitter reports
 * MaxWasReached(0.9f), then fades it back in on later emissions.
 */
using UnityEngine;

public class PlaySFXSound : MonoBehaviour {

	public AudioClip[] m_audioClip;
	public bool        m_isLoop;
	public bool        m_isEmitter;
	
	private bool       m_isToFadeOut;
	private bool       m_isToFadeIn;
	private AudioSource m_audio;	
	private bool       m_isPlaying = true;
		
	void Start () 
	{
		AudioSource audio = gameObject.AddComponent<AudioSource>();
		audio.loop = m_isLoop;
		// The integer Random.Range excludes its maximum, so the index runs from 0 to Length - 1.
		// The array needs at least one clip.
		int clipIndex = UnityEngine.Random.Range(0, m_audioClip.Length);
		audio.clip = m_audioClip[clipIndex];
		audio.volume = Grid.SFXVolume;	
		audio.Play();
		if (m_isEmitter)
		{
			// m_audio is set only for emitters, and only emitters get the callback that sets the
			// fade flags Update reads.
			m_audio = audio;
			if (FluidManager.Exists())
			{
				FluidManager.GetInstance().AddEmitParticleDelegate(
						new FluidManager.ParticleEmitDelegate(OnEmitParticle)
						);					
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// Fade-out takes priority over fade-in. Each flag clears itself once the volume reaches 0
		// or Grid.SFXVolume.
		if (m_isToFadeOut && m_audio.volume > 0)
		{
			m_audio.volume -= Mathf.Clamp01(Time.deltaTime / Grid.m_fadeDuration);
		}
		else if (m_isToFadeOut && m_audio.volume <= 0)
		{
			m_isPlaying = false;
			m_isToFadeOut = false;
		}
		else if (m_isToFadeIn && m_audio.volume < Grid.SFXVolume)
			m_audio.volume += Mathf.Clamp01(Time.deltaTime / Grid.m_fadeDuration);
		else if (m_isToFadeIn && m_audio.volume >= Grid.SFXVolume)
		{
			m_isPlaying = true;
			m_isToFadeIn = false;
		}
	}
	
	private void OnEmitParticle(FluidParticleUnity fpu, FluidParticleEmitter emitter)
	{
		if (emitter.MaxWasReached(0.9f))
		{
			m_isToFadeOut = true; m_isToFadeIn = false;
		}
		else
			if (!m_isPlaying)
				m_isToFadeIn = true;
	}
}
