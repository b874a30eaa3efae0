// Stand-in for the engine's audio (not the real engine): nothing is heard; a source plays for its clip's length of game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float m_volume = 1f;
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public float pitch = 1f;
		public bool loop;
		float m_startTime = -1f;

		/// <summary>
		/// Unlike Unity, which follows actual playback, this stops counting as playing on a read
		/// once game time since Play reaches the clip length, and pitch is ignored. A looping
		/// source, or one with no clip or a zero-length clip, plays until Stop.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				if (m_startTime < 0f) return false;
				if (!loop && clip != null && clip.length > 0f && Time.time - m_startTime >= clip.length) m_startTime = -1f;
				return m_startTime >= 0f;
			}
		}
		public void Play() { m_startTime = Time.time; }
		public void Stop() { m_startTime = -1f; }
	}

	public class AudioListener : Behaviour { }

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal string m_name;
		public bool IsName(string name) { return m_name == name; }
	}

	public class Animator : Behaviour
	{
		internal System.Collections.Generic.Dictionary<string, object> m_parameters = new System.Collections.Generic.Dictionary<string, object>();
		// the state that the host says the animation is in
		public string m_currentState = "";
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public bool GetBool(string name) { object v; return m_parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		public int GetInteger(string name) { object v; return m_parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_parameters[name] = value; }
		public float GetFloat(string name) { object v; return m_parameters.TryGetValue(name, out v) ? (float)v : 0f; }
		public void Play(string stateName) { m_currentState = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { m_name = m_currentState }; }
	}
}
