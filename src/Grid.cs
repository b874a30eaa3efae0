/*
 * Static holder, initialised on first use of any member. It finds the music, ambient and effect
 * file components by object name and reads the three saved volumes, defaulting to full. The
 * setters store the value and rewrite and save the preference; the music and ambient ones also
 * push it to their audio source at once, while the effect volume is only stored. A missing object
 * or component makes BigProblem log errors and pause.
 */
using UnityEngine;

// this class holds the music, ambient and sfx file components found in the scene
// and the saved volume preferences.

// using static class means it is alive always. do not use the MonoBehaviour approach for files that are PERMANENT!!!!
internal static class Grid
{
	public static MusicFiles Musics;
	public static AmbientFiles Ambients;
	public static SFXFiles SFX;
	
	// music fade
	public static bool m_musicChange;
	public static bool m_ambientChange;
	
	public static bool m_muffleTheMusic;
	public static bool m_demuffleMusicOnNextTrack;
	
	public static bool m_fadeOutTheMusic;
	public static bool m_fadeOutTheSound;
	
	public static float m_fadeDuration = 1f;	
	
	//player preference
	static float m_musicVolume = 1f; //full, default
	static float m_sfxVolume = 1f; //full, default
	static float m_ambientVolume = 1f; //full, default
	
	static Grid()
	{
		GameObject go = SafeFind("__MusicFiles");
		Musics = (MusicFiles)SafeComponent(go, "MusicFiles");
		
		m_musicVolume = SaveGame.GetFloat("Music Volume", 1f);
		
		go = SafeFind("__AmbientFiles");
		Ambients = (AmbientFiles)SafeComponent(go, "AmbientFiles");
		
		m_ambientVolume = SaveGame.GetFloat("Ambient Volume", 1f);
		
		go = SafeFind("__SFXFiles");
		SFX = (SFXFiles)SafeComponent(go, "SFXFiles");
		
		m_sfxVolume = SaveGame.GetFloat("SFX Volume", 1f);
	}
	
	public static float MusicVolume
	{
		set{
			m_musicVolume = value;
			Musics.MusicAudioSource.volume = m_musicVolume;
			// These key names must match the ones read in the static constructor for the value to
			// be restored on the next run.
			SaveGame.DeleteKey("Music Volume");
			SaveGame.SetFloat("Music Volume", value, false);
			SaveGame.Save();
		}
		get{
			return m_musicVolume;
		}
	}
	
	public static float SFXVolume  
	{
		set{
			m_sfxVolume = value;
			SaveGame.DeleteKey("SFX Volume");
			SaveGame.SetFloat("SFX Volume", value, false);
			SaveGame.Save();
		}
		get{
			return m_sfxVolume;
		}		
	}
	
	public static float AmbientVolume
	{
		set{
			m_ambientVolume = value;
			Ambients.AmbientAudioSource.volume = m_ambientVolume;
			SaveGame.DeleteKey("Ambient Volume");
			SaveGame.SetFloat("Ambient Volume", value, false);
			SaveGame.Save();
		}
		get{
			return m_ambientVolume;
		}		
	}
	
	private static GameObject SafeFind(string s)
	{
		GameObject go = GameObject.Find(s);
		if (go == null)
		{
			BigProblem("The " + s + " game object is not in this scene. You're stuffed.");
		}
		return go;
	}
	
	private static Component SafeComponent(GameObject g, string s)
	{
		Component c = g != null ? g.GetComponent(s) : null;
		if (c == null)
		{
			BigProblem("The " + s + " component is not there. You're stuffed.");
		}
		return c;
	}
	
	private static void BigProblem(string error)
	{
		Debug.LogError(" >>>>>>>>>>>> Cannot proceed... " + error);
		Debug.LogError(" Is it possible you just forgot to launch from scene zero, the __preEverythingScene scene !!!");
		// Debug.Break pauses play only in the editor; in a build, execution continues after the
		// errors.
		Debug.Break();
	}
	
}
