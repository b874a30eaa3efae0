// Stand-in for the engine's host loop (not the real engine): the world, messages, frames, scenes and input that a host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class PendingDestroy { public Object obj; public float time; }
		class PendingInvoke { public MonoBehaviour owner; public string method; public float time; }

		static List<GameObject> s_objects = new List<GameObject>();
		static List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static List<PendingInvoke> s_invokes = new List<PendingInvoke>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static float s_fixedAccumulator;
		static GameObject s_mouseOver;
		static GameObject s_mousePressed;

		// the build settings: scene names in build order (index = position)
		public static List<string> Scenes = new List<string>();
		// every scene loaded, in order
		public static List<string> LoadedScenes = new List<string>();
		// exceptions thrown by the game's scripts (the engine logs them and goes on)
		public static List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested;
		internal static Action s_levelLoad;
		internal static AsyncOperation s_asyncLoad;

		public static void AddScene(string name, Action builder)
		{
			if (!Scenes.Contains(name)) Scenes.Add(name);
			s_builders[name] = builder;
		}
		public static void AddScene(string name) { AddScene(name, null); }

		// loads a scene at once, as the engine does for the first scene
		public static void StartScene(string name)
		{
			Application.s_loadedLevelName = name;
			Application.s_loadedLevel = Scenes.IndexOf(name);
			LoadedScenes.Add(name);
			Time.s_levelLoadTime = Time.s_time;
			Action build;
			if (s_builders.TryGetValue(name, out build) && build != null) build();
		}

		// forgets the whole world, as a new start of the program would
		public static void Reset()
		{
			// what the old world held compares null, as a new program's statics would be
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_destroys.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_builders.Clear();
			Scenes.Clear();
			LoadedScenes.Clear();
			Errors.Clear();
			QuitRequested = false;
			s_levelLoad = null;
			s_asyncLoad = null;
			s_fixedAccumulator = 0f;
			s_mouseOver = null;
			s_mousePressed = null;
			Application.s_loadedLevel = 0;
			Application.s_loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Shader.s_keywords.Clear();
			Physics.Reset();
		}

		// the engine's quit: every script hears OnApplicationQuit
		public static void Quit()
		{
			// Quit only sends OnApplicationQuit in this stub; Unity then also tears down the
			// scene, calling OnDisable and OnDestroy on the scripts.
			foreach (Component c in AllBehaviours()) Call(c, "OnApplicationQuit", null, false);
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void Frame() { Frame(1f / 60f); }
		public static void Frame(float dt)
		{
			Input.BeginFrame();
			Time.s_frameCount++;
			Time.s_unscaledTime += dt;
			float step = dt;
			s_fixedAccumulator += step;
			StartNew();
			// A long frame runs every fixed step that fits in dt, with no cap like Unity's
			// Time.maximumDeltaTime.
			while (s_fixedAccumulator >= Time.fixedDeltaTime)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.s_deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in AllBehaviours())
					if (mb.m_started && mb.enabled && Alive(mb)) Call(mb, "FixedUpdate", null, false);
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.s_time += step;
			Time.s_deltaTime = step;
			foreach (GameObject go in Objects())
				foreach (ParticleSystem ps in go.GetComponents<ParticleSystem>())
					if (ps.isPlaying && go.activeInHierarchy) ps.time += step;
			StartNew();
			foreach (MonoBehaviour mb in AllBehaviours())
				if (mb.m_started && mb.enabled && Alive(mb)) Call(mb, "Update", null, false);
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in AllBehaviours())
				if (mb.m_started && mb.enabled && Alive(mb)) Call(mb, "LateUpdate", null, false);
			// The mouse messages come after LateUpdate in this stub, unlike Unity, which sends
			// them before Update; OnMouseDrag and OnMouseUpAsButton are never sent here, though
			// Unity sends both.
			MouseMessages();
			EndOfFrame();
		}

		// Start for the components added since, before their first FixedUpdate or Update
		static void StartNew()
		{
			foreach (MonoBehaviour mb in AllBehaviours())
				if (!mb.m_started && mb.enabled && Alive(mb))
				{
					mb.m_started = true;
					Call(mb, "Start", null, false);
				}
		}

		static bool Alive(Component c) { return !c.m_destroyed && c.m_gameObject != null && c.m_gameObject.activeInHierarchy; }

		static List<MonoBehaviour> AllBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static void Unregister(GameObject go) { s_objects.Remove(go); }
		internal static List<GameObject> Objects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_objects) if (!go.m_destroyed) list.Add(go);
			return list;
		}

		internal static Type FindType(string name)
		{
			Type type;
			if (s_types.TryGetValue(name, out type)) return type;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (type != null) break;
			}
			s_types[name] = type;
			return type;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
			s_methods[key] = m;
			return m;
		}

		// calls a message by name on one component, private methods included; an IEnumerator result runs as a coroutine
		internal static bool Call(Component c, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			object result = Run(c, m, arg);
			if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			return true;
		}

		internal static object Invoke(MonoBehaviour c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			return m == null ? null : Run(c, m, arg);
		}

		static object Run(Component c, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Console.WriteLine("Exception in " + c.GetType().Name + "." + m.Name + ": " + e.InnerException);
				return null;
			}
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_awoken) return;
			mb.m_awoken = true;
			Call(mb, "Awake", null, false);
			if (mb.enabled && Alive(mb)) Call(mb, "OnEnable", null, false);
		}

		internal static void ActivityChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				if (nowActive && !mb.m_awoken) Awaken(mb);
				else if (mb.m_awoken && mb.enabled) Call(mb, nowActive ? "OnEnable" : "OnDisable", null, false);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf) ActivityChanged(child.gameObject, nowActive);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj.m_pendingDestroy) return;
			obj.m_pendingDestroy = true;
			s_destroys.Add(new PendingDestroy { obj = obj, time = Time.s_time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.m_destroyed = true;
				s_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null)
			{
				DestroyComponent(comp);
				comp.m_gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_awoken)
			{
				if (mb.enabled && Alive(mb)) Call(mb, "OnDisable", null, false);
				Call(mb, "OnDestroy", null, false);
			}
			c.m_destroyed = true;
			foreach (Coroutine co in s_coroutines) if (co.m_owner == c) co.m_done = true;
			s_invokes.RemoveAll(i => i.owner == c);
		}

		static void EndOfFrame()
		{
			foreach (PendingDestroy d in s_destroys.ToArray())
				if (d.time <= Time.s_time)
				{
					s_destroys.Remove(d);
					DestroyNow(d.obj);
				}
			if (s_asyncLoad != null && s_asyncLoad.allowSceneActivation)
			{
				s_levelLoad = s_asyncLoad.m_load;
				s_asyncLoad.m_done = true;
				s_asyncLoad = null;
			}
			if (s_levelLoad != null)
			{
				Action load = s_levelLoad;
				s_levelLoad = null;
				load();
			}
		}

		internal static void LoadLevel(string name)
		{
			foreach (GameObject go in Objects())
				if (go.transform.parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
			StartScene(name);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.s_time + time });
		}
		static void RunInvokes()
		{
			foreach (PendingInvoke i in s_invokes.ToArray())
			{
				if (i.time > Time.s_time || !s_invokes.Contains(i)) continue;
				s_invokes.Remove(i);
				if (Alive(i.owner)) Call(i.owner, i.method, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine };
			s_coroutines.Add(co);
			Step(co);
			return co;
		}
		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (!Alive(co.m_owner)) { co.m_done = true; continue; }
				object wait = co.m_wait;
				if (wait is WaitForSeconds && Time.s_time < ((WaitForSeconds)wait).m_until) continue;
				if (wait is AsyncOperation && !((AsyncOperation)wait).isDone) continue;
				if (wait is Coroutine && !((Coroutine)wait).m_done) continue;
				// A yielded value other than the three checked above resumes on the next frame
				// after Update; in Unity, WaitForEndOfFrame resumes at the end of the frame and
				// WaitForFixedUpdate after a physics step instead.
				Step(co);
			}
			s_coroutines.RemoveAll(co => co.m_done);
		}
		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Errors.Add(e);
				Console.WriteLine("Exception in coroutine of " + co.m_owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more)
			{
				co.m_done = true;
				return;
			}
			co.m_wait = co.m_routine.Current;
			if (co.m_wait is WaitForSeconds) ((WaitForSeconds)co.m_wait).m_until = Time.s_time + ((WaitForSeconds)co.m_wait).m_seconds;
		}

		// what the engine sends for the mouse: enter/over/exit for the collider under it, down/up on button 0
		static void MouseMessages()
		{
			Camera cam = Camera.main;
			GameObject over = null;
			if (cam != null)
			{
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, Physics.DefaultRaycastLayers))
					over = hit.collider.gameObject;
			}
			if (s_mouseOver != null && s_mouseOver != over) s_mouseOver.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
			if (over != null && over != s_mouseOver) over.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
			s_mouseOver = over;
			if (over != null) over.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
			if (over != null && Input.GetMouseButtonDown(0))
			{
				s_mousePressed = over;
				over.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			if (s_mousePressed != null && Input.GetMouseButtonUp(0))
			{
				s_mousePressed.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
				s_mousePressed = null;
			}
		}

		// Instantiate: clones the object with its children and components, pointing references inside the clone at the clones
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) ((Component)pair.Value).OnCloned((Component)pair.Key);
			if (clone.activeInHierarchy) AwakenTree(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.m_activeSelf = source.m_activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.m_gameObject = clone;
				clone.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.m_parent = clone.transform;
				clone.transform.m_children.Add(childClone.transform);
			}
			return clone;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(MonoBehaviour)) continue;
					// Every instance field below MonoBehaviour is copied, private and
					// non-serialized ones included, in this stub, unlike Unity's Instantiate,
					// which copies only serialized fields and leaves the rest at their initial
					// values.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null && map.TryGetValue(o, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				// the clone gets its own copy of an array
				Array copy = (Array)array.Clone();
				if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// A List or other reference that is not an Object is shared by the original and the
			// clone here, unlike Unity, where serialized lists and classes are copied.
			return value;
		}

		static void AwakenTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) if (go.activeInHierarchy) Awaken(c);
			foreach (Transform child in go.transform.m_children.ToArray()) AwakenTree(child.gameObject);
		}

		// input that the host sets; the Down and Up forms are the edges between two frames
		public static void SetKey(string name, bool down) { Input.s_keys[name] = down; }
		public static void SetKey(KeyCode key, bool down) { Input.s_keyCodes[key] = down; }
		public static void SetButton(string name, bool down) { Input.s_buttons[name] = down; }
		public static void SetMouseButton(int button, bool down) { Input.s_mouse[button] = down; }
		public static void SetAxis(string name, float value) { Input.s_axes[name] = value; }
		public static Vector3 MousePosition { get { return Input.s_mousePosition; } set { Input.s_mousePosition = value; } }
		public static List<Touch> Touches { get { return Input.s_touches; } }
		public static List<string> JoystickNames { get { return Input.s_joysticks; } }
		public static string InputString { get { return Input.s_inputString; } set { Input.s_inputString = value; } }
		public static bool MousePresent { get { return Input.s_mousePresent; } set { Input.s_mousePresent = value; } }
	}
}
