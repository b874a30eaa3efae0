// Stand-in for the engine's Application and scene loading (not the real engine).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static int s_loadedLevel;
		internal static string s_loadedLevelName = "";

		public static int loadedLevel { get { return s_loadedLevel; } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = -1;

		/// <summary>
		/// Reads GAME_DATA_DIR, or falls back to a data folder beside the program, and creates the
		/// folder; Unity instead gives a fixed per-application user folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		static string SceneName(int index)
		{
			if (index < 0 || index >= Host.Scenes.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			return Host.Scenes[index];
		}

		public static void LoadLevel(int index)
		{
			string name = SceneName(index);
			if (name != null) LoadLevel(name);
		}
		public static void LoadLevel(string name)
		{
			Debug.Log("Loading level " + name);
			Host.s_levelLoad = () => Host.LoadLevel(name);
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_load = () => Host.LoadLevel(name);
			Host.s_asyncLoad = op;
			return op;
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}
	}

	public class YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal Action m_load;
		internal bool m_done;
		public bool allowSceneActivation = true;
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Reads 0.9 the whole time before the load is done, where Unity's progress climbs from 0.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0.9f; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		internal float m_until;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal System.Collections.IEnumerator m_routine;
		internal object m_wait;
		internal bool m_done;
	}
}
