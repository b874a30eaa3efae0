/*
 * On scene start, clears the fade-out flag, loads the saved ambient volume (0.3 by default), and
 * starts or stops the Grid.Ambients player. Each frame it applies volume changes flagged in Grid.
 * While fading out, it lowers the volume by deltaTime / m_fadeDuration, so fading from 1.0 takes
 * m_fadeDuration seconds.
 */
using UnityEngine;

public class Ambient : MonoBehaviour {
	public bool m_stopAmbient = false;
	
	// Use this for initialization
	void Start () 
	{
		Grid.m_fadeOutTheMusic = false;
		Grid.AmbientVolume = SaveGame.GetFloat("Ambient Volume", 0.3f);
		if(!m_stopAmbient)
		{
			Grid.Ambients.PlayAmbient(Application.loadedLevelName);	
		}
		else
		{
			Grid.Ambients.audio.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Grid.m_ambientChange)
		{
			Grid.Ambients.AmbientAudioSource.volume = Grid.AmbientVolume;
			Grid.m_ambientChange = false;	
		}
	
		if(Grid.m_fadeOutTheMusic)
		{
			if(Grid.Ambients.AmbientAudioSource.volume > 0.0f)
			{
				Grid.Ambients.AmbientAudioSource.volume -= Mathf.Clamp01(Time.deltaTime / Grid.m_fadeDuration);
			}
		}
	}
}
