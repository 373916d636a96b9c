// Stand-in for the Unity player (Unity engine, not here): the scene list and scene loading, the frame loop on a
// simulated clock (Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame), the MonoBehaviour
// messages, Destroy, Instantiate's deep clone and the blank placeholders for serialized fields nothing filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects, component states, coroutines, pending Invokes and timed Destroys live in static
	/// lists that Step walks once per simulated frame; Run steps for a span of time and Reset
	/// clears all of it. Message methods are found by reflection and may be private.
	/// </summary>
	public static class PlayerLoop
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		class Routine
		{
			public MonoBehaviour owner; public Coroutine handle; public IEnumerator root;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait; public float until; public bool endOfFrame; public int steppedFrame = -1;
		}
		class Pending { public MonoBehaviour owner; public string method; public float at, repeat; }
		class State { public bool awake, started, fromData; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<Component, State> states = new Dictionary<Component, State>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static int loadRequest = -1;
		static AsyncOperation loadOperation;
		static int fillDepth;
		static bool loading;
		static string dataPath;

		public static string SceneName { get; private set; } = "";
		public static int SceneIndex { get; private set; } = -1;
		public static bool Paused { get; private set; }
		public static bool Quitting { get; private set; }
		public static string DataPath
		{
			get { if (dataPath == null) DataPath = Path.Combine(Path.GetTempPath(), "parakeet-data"); return dataPath; }
			set { dataPath = Path.GetFullPath(value); Directory.CreateDirectory(dataPath); PlayerPrefs.Forget(); }
		}

		#region Objects

		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToList(); }
		public static IEnumerable<GameObject> RootObjects() { return AllObjects().Where(g => g.transform.parent == null); }
		internal static int RootIndex(GameObject go) { return RootObjects().ToList().IndexOf(go); }
		internal static bool IsAssetRoot(GameObject go) { return go.isAsset; }

		static State StateOf(Component c) { if (!states.TryGetValue(c, out State s)) states[c] = s = new State(); return s; }

		internal static void Added(Component c)
		{
			StateOf(c).fromData = loading;
			if (c.gameObject.activeInHierarchy) Activate(c);
		}

		static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.destroyed) return;
			State s = StateOf(c);
			if (!s.awake)
			{
				s.awake = true;
				if (s.fromData) FillPlaceholders(mb);
				CallMessage(mb, "Awake", null);
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (before == after) return;
			foreach (GameObject g in go.Subtree(true).Where(g => g == go || g.activeSelf).ToList())
			{
				if (g != go && !IsActiveChain(g, go)) continue;
				foreach (Component c in g.components.ToList())
				{
					if (!(c is MonoBehaviour mb)) continue;
					if (after) Activate(c);
					else if (StateOf(c).awake && mb.enabled) CallMessage(mb, "OnDisable", null);
				}
			}
			if (!after) routines.RemoveAll(r => r.owner.gameObject != null && r.owner.gameObject.transform.IsChildOf(go.transform) && Kill(r));
		}
		static bool IsActiveChain(GameObject g, GameObject top) { for (Transform t = g.transform; t != null && t.gameObject != top; t = t.parent) if (!t.gameObject.activeSelf) return false; return true; }
		static bool Kill(Routine r) { r.handle.done = true; return true; }

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Activate(b);
			else if (StateOf(b).awake) CallMessage(mb, "OnDisable", null);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.now + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			// A Transform falls through to the last branch, which only flags it destroyed and
			// leaves its object in the scene; Unity refuses to destroy a Transform and logs an
			// error.
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (Component c in go.components.ToList()) DestroyComponent(c, wasActive);
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && states.TryGetValue(c, out State s) && s.awake)
			{
				if (active && mb.enabled) CallMessage(mb, "OnDisable", null);
				CallMessage(mb, "OnDestroy", null);
			}
			c.destroyed = true;
			states.Remove(c);
			routines.RemoveAll(r => r.owner == c && Kill(r));
			invokes.RemoveAll(i => i.owner == c);
		}

		#endregion

		#region Messages

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[key] = m;
		}

		// Calls a message method (any access) with no argument, or with the value when the method takes one.
		public static object CallMessage(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = (value != null ? Find(target.GetType(), name, 1) : null) ?? Find(target.GetType(), name, 0) ?? Find(target.GetType(), name, 1);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			object result;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			// Awake returning an IEnumerator runs here as a coroutine, whereas Unity does not run
			// Awake as a coroutine.
			if (result is IEnumerator routine && (name == "Start" || name == "Awake" || name == "OnEnable" || name == "OnApplicationPause"))
				StartCoroutine(target, routine);
			return result;
		}

		#endregion

		#region Coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner, handle = new Coroutine(), root = routine };
			// A null routine, or an owner on an inactive object, gets an already finished handle
			// and nothing is logged, whereas Unity logs an error when the object is inactive.
			if (routine == null || !owner.gameObject.activeInHierarchy) { r.handle.done = true; return r.handle; }
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine handle, IEnumerator routine)
		{
			routines.RemoveAll(r => r.owner == owner && (handle == null && routine == null || r.handle == handle || r.root == routine) && Kill(r));
		}

		static bool Ready(Routine r)
		{
			if (r.until > 0f && Time.now < r.until - 1e-4f) return false;
			switch (r.wait)
			{
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.done;
				default: return true;
			}
		}

		static void Advance(Routine r)
		{
			r.steppedFrame = Time.frames;
			r.wait = null; r.until = 0f; r.endOfFrame = false;
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) r.until = Time.now + w.seconds;
				else if (y is WaitForEndOfFrame) r.endOfFrame = true;
				else r.wait = y;
				return;
			}
			r.handle.done = true;
			routines.Remove(r);
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.handle.done || r.endOfFrame != endOfFrame || (!endOfFrame && r.steppedFrame == Time.frames)) continue;
				if (r.owner.destroyed) { Kill(r); routines.Remove(r); continue; }
				if (Ready(r)) Advance(r);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Pending { owner = owner, method = method, at = Time.now + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (Pending p in invokes.Where(i => i.at <= Time.now + 1e-4f).OrderBy(i => i.at).ToList())
			{
				if (!invokes.Contains(p)) continue;
				if (p.repeat > 0f) p.at += p.repeat; else invokes.Remove(p);
				if (!p.owner.destroyed && p.owner.gameObject.activeInHierarchy) CallMessage(p.owner, p.method, null);
			}
		}

		#endregion

		#region Frames and scenes

		public static void RegisterScene(string name, Action setup) { scenes.Add(new KeyValuePair<string, Action>(name, setup)); }
		public static int SceneIndexOf(string name) { return scenes.FindIndex(s => s.Key == name); }

		internal static AsyncOperation RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " couldn't be loaded: it is not in the scene list"); return new AsyncOperation { done = true }; }
			loadRequest = index;
			return loadOperation = new AsyncOperation();
		}

		public static void LoadScene(string name) { LoadScene(SceneIndexOf(name)); }
		public static void LoadScene(int index)
		{
			foreach (GameObject go in RootObjects().Where(g => !g.keepOnLoad).ToList()) DestroyNow(go);
			SceneIndex = index;
			SceneName = scenes[index].Key;
			Time.levelLoaded = Time.now;
			loading = true;
			try { scenes[index].Value(); }
			finally { loading = false; }
			foreach (MonoBehaviour mb in Behaviours()) CallMessage(mb, "OnLevelWasLoaded", index);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabled && !m.destroyed).ToList();
		}

		// One frame: clock, input, scene load, Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, Destroy.
		public static void Step()
		{
			// No FixedUpdate or physics message is sent in a step, unlike the Unity player loop.
			Time.frames++;
			Time.now += Time.deltaTime;
			Input.BeginFrame();
			if (loadRequest >= 0)
			{
				int index = loadRequest; AsyncOperation op = loadOperation;
				loadRequest = -1; loadOperation = null;
				LoadScene(index);
				if (op != null) op.done = true;
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				State s = StateOf(mb);
				if (s.started || !s.awake || mb.destroyed || !mb.isActiveAndEnabled) continue;
				s.started = true;
				CallMessage(mb, "Start", null);
			}
			foreach (MonoBehaviour mb in Behaviours()) if (StateOf(mb).started && mb.isActiveAndEnabled) CallMessage(mb, "Update", null);
			RunInvokes();
			RunRoutines(false);
			foreach (MonoBehaviour mb in Behaviours()) if (StateOf(mb).started && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate", null);
			foreach (MonoBehaviour mb in Behaviours()) if (StateOf(mb).started && mb.isActiveAndEnabled) CallMessage(mb, "OnGUI", null);
			GUI.EndFrame();
			RunRoutines(true);
			foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= Time.now + 1e-4f).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.Step));
			for (int i = 0; i < frames && !Quitting; i++) Step();
		}

		public static void Pause(bool paused)
		{
			// Only the flag and OnApplicationPause change: Step checks neither and keeps sending
			// updates, unlike a paused Unity player.
			Paused = paused;
			foreach (MonoBehaviour mb in Behaviours()) CallMessage(mb, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			if (Quitting) return;
			// Only OnApplicationQuit is sent and Run stops stepping; no object is destroyed, so no
			// OnDisable or OnDestroy follows, whereas Unity destroys the scene's objects when the
			// player quits.
			Quitting = true;
			foreach (MonoBehaviour mb in Behaviours()) CallMessage(mb, "OnApplicationQuit", null);
		}

		// For tests: destroys every object, forgets the scenes and the clock, as a fresh start of the program.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) if (!go.destroyed) DestroyNow(go);
			objects.Clear(); states.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear();
			loadRequest = -1; loadOperation = null; Quitting = false; Paused = false;
			SceneName = ""; SceneIndex = -1;
			Time.now = 0f; Time.frames = 0; Time.levelLoaded = 0f;
			Resources.Clear(); PlayerPrefs.Forget(); Debug.Lines.Clear(); Input.Reset(); GUI.Reset(); Random.InitState(0);
		}

		#endregion

		#region Prefabs, cloning and placeholders

		// An asset GameObject (never in the scene, never awakened) that Instantiate clones into the scene.
		public static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = new GameObject(name, typeof(RectTransform)) { isAsset = true };
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		internal static GameObject PrefabFromFile(string name, string[] lines)
		{
			Type[] types = lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
				.Select(l => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == l || t.FullName == l)).FirstOrDefault(t => t != null))
				.Where(t => t != null).ToArray();
			return Prefab(name, types);
		}

		internal static Object Clone(Object original)
		{
			if (original is Component oc && !(original is Transform)) return ((GameObject)Clone(oc.gameObject)).components[oc.gameObject.components.IndexOf(oc)];
			if (original is Transform ot) return ((GameObject)Clone(ot.gameObject)).transform;
			if (!(original is GameObject source))
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(), typeof(Object));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, typeof(MonoBehaviour));
			if (clone.activeInHierarchy)
				foreach (GameObject g in clone.Subtree(false).ToList())
					foreach (Component c in g.components.ToList()) Activate(c);
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			go.m_Active = source.m_Active;
			go.tag = source.tag; go.layer = source.layer;
			go.transform.CopyFrom(source.transform);
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			map[source] = go; map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(go);
				go.components.Add(n);
				if (c is Behaviour b) typeof(Behaviour).GetField("m_Enabled", All).SetValue(n, b.enabled);
				map[c] = n;
				StateOf(n).fromData = true;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			Type t = f.FieldType;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
			if (t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>)) return false;
			return true;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, Type stop)
		{
			for (Type t = from.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string || depth > 8) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) n.Add(CopyValue(item, map, depth + 1));
				return n;
			}
			// An instance of a class that is not [Serializable], or that has no parameterless
			// constructor, is shared rather than copied, so the clone and the original hold the
			// same object; Unity does not serialize such a field, so its clone would not get the
			// value.
			if (!t.IsSerializable || t.GetConstructor(All, null, Type.EmptyTypes, null) == null) return v;
			object copy = Activator.CreateInstance(t, true);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(All | BindingFlags.DeclaredOnly))
					if (!f.IsStatic && !f.IsNotSerialized && !f.IsLiteral)
						f.SetValue(copy, Serialized(f) ? CopyValue(f.GetValue(v), map, depth + 1) : f.GetValue(v));
			return copy;
		}

		// Only for components that scene or prefab data made (set-up or Instantiate), not those the game adds in play.
		// "Missing art is a blank placeholder": a serialized component field of a game component that is still null when
		// the component wakes gets that component from its own object when it has one (not a Transform); else a
		// GameObject field, or one of an engine or plug-in component type, gets a blank child named after the field.
		static void FillPlaceholders(MonoBehaviour mb)
		{
			// A Unity player leaves such a field null instead.
			Assembly engine = typeof(Object).Assembly;
			if (mb.GetType().Assembly == engine || fillDepth > 2) return;
			fillDepth++;
			try
			{
				for (Type t = mb.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
					{
						Type ft = f.FieldType;
						if (!Serialized(f) || ft.IsAbstract || (f.GetValue(mb) as Object) != null) continue;
						bool isGo = ft == typeof(GameObject);
						if (!isGo && !typeof(Component).IsAssignableFrom(ft)) continue;
						Component own = isGo || typeof(Transform).IsAssignableFrom(ft) ? null : mb.GetComponent(ft);
						if (own != null) { f.SetValue(mb, own); continue; }
						if (!isGo && ft.Assembly != engine && ft.Assembly.GetName().Name != "Plugins") continue;
						GameObject child = mb.transform is RectTransform ? new GameObject(f.Name, typeof(RectTransform)) : new GameObject(f.Name);
						child.transform.SetParent(mb.transform, false);
						f.SetValue(mb, isGo ? child : ft == typeof(Transform) ? child.transform : (object)child.AddComponent(ft));
					}
			}
			finally { fillDepth--; }
		}

		#endregion
	}
}
