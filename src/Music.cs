/*
 * At level start, loads the saved music volume (default 0.5) into Grid and starts the track for
 * the loaded level. Each frame it applies flagged volume changes and lowers the volume while a
 * fade-out is requested.
 */
using UnityEngine;
public class Music : MonoBehaviour
{
	public bool m_isToFade = true;
	
	// Use this for initialization
	void Start ()
	{
		Grid.m_fadeOutTheMusic = false;
		
		Grid.MusicVolume = SaveGame.GetFloat("Music Volume", 0.5f);
		
		Grid.Musics.PlayMusic(Application.loadedLevelName, m_isToFade)	;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Grid.m_musicChange)
		{
			Grid.Musics.MusicAudioSource.volume = Grid.MusicVolume;
			Grid.m_musicChange = false;
		}
			
		
		if (Grid.m_fadeOutTheMusic && Grid.Musics.MusicAudioSource.volume > 0)
			Grid.Musics.MusicAudioSource.volume -= Mathf.Clamp01(Time.deltaTime / Grid.m_fadeDuration);
	}
}
