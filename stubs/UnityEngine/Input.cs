// Stand-in for the engine's Input (not the real engine): what the host sets, read with edges between two frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		/// <summary>
		/// The members count up from 0 in this stub, so casting one to int differs from Unity,
		/// where for example KeyCode.Space is 32.
		/// </summary>
		None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		Mouse0, Mouse1, Mouse2, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static Dictionary<string, bool> s_keys = new Dictionary<string, bool>();
		internal static Dictionary<KeyCode, bool> s_keyCodes = new Dictionary<KeyCode, bool>();
		internal static Dictionary<string, bool> s_buttons = new Dictionary<string, bool>();
		internal static Dictionary<int, bool> s_mouse = new Dictionary<int, bool>();
		internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();
		internal static Vector3 s_mousePosition;
		internal static List<Touch> s_touches = new List<Touch>();
		internal static List<string> s_joysticks = new List<string>();
		internal static string s_inputString = "";
		internal static bool s_mousePresent = true;
		static HashSet<string> s_now = new HashSet<string>();
		static HashSet<string> s_prev = new HashSet<string>();

		internal static void Reset()
		{
			s_keys.Clear();
			s_keyCodes.Clear();
			s_buttons.Clear();
			s_mouse.Clear();
			s_axes.Clear();
			s_touches.Clear();
			s_joysticks.Clear();
			s_now.Clear();
			s_prev.Clear();
			s_mousePosition = Vector3.zero;
			s_inputString = "";
			s_mousePresent = true;
		}

		// the state the host set becomes this frame's input
		internal static void BeginFrame()
		{
			s_prev = s_now;
			s_now = new HashSet<string>();
			foreach (KeyValuePair<string, bool> k in s_keys) if (k.Value) s_now.Add("key:" + k.Key.ToLowerInvariant());
			foreach (KeyValuePair<KeyCode, bool> k in s_keyCodes) if (k.Value) s_now.Add("code:" + k.Key);
			foreach (KeyValuePair<string, bool> b in s_buttons) if (b.Value) s_now.Add("button:" + b.Key);
			foreach (KeyValuePair<int, bool> m in s_mouse) if (m.Value) s_now.Add("mouse:" + m.Key);
		}

		static bool Now(string id) { return s_now.Contains(id); }
		static bool Down(string id) { return s_now.Contains(id) && !s_prev.Contains(id); }
		static bool Up(string id) { return !s_now.Contains(id) && s_prev.Contains(id); }
		static string Key(string name) { return "key:" + name.ToLowerInvariant(); }
		static string Code(KeyCode key) { return "code:" + key; }

		/// <summary>
		/// A key or button name the engine does not know reads false here, unlike Unity, which
		/// throws an ArgumentException.
		/// </summary>
		public static bool GetKey(string name) { return Now(Key(name)); }
		public static bool GetKey(KeyCode key) { return Now(Code(key)); }
		public static bool GetKeyDown(string name) { return Down(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return Down(Code(key)); }
		public static bool GetButton(string name) { return Now("button:" + name); }
		public static bool GetButtonDown(string name) { return Down("button:" + name); }
		public static bool GetButtonUp(string name) { return Up("button:" + name); }
		public static bool GetMouseButton(int button) { return Now("mouse:" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse:" + button); }
		public static bool GetMouseButtonUp(int button) { return Up("mouse:" + button); }
		public static float GetAxis(string name)
		{
			float value;
			// The host's value comes back as set, with no smoothing, and an unknown axis gives 0
			// where Unity throws an ArgumentException.
			return s_axes.TryGetValue(name, out value) ? value : 0f;
		}
		public static bool anyKeyDown
		{
			get
			{
				foreach (string id in s_now) if (!s_prev.Contains(id)) return true;
				return false;
			}
		}
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool mousePresent { get { return s_mousePresent; } }
		public static int touchCount { get { return s_touches.Count; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static string[] GetJoystickNames() { return s_joysticks.ToArray(); }
		public static string inputString { get { return s_inputString; } }
		public static void ResetInputAxes()
		{
			s_axes.Clear();
			s_now.Clear();
		}
	}
}
