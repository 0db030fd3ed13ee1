// Stand-in for the Unity player loop: the frame loop, MonoBehaviour messages, coroutines, Destroy,
// Instantiate and the scene bookkeeping, plus EngineHost, the stand-in-only API through which the
// start and the tests drive the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Stand-in only: drives the engine. A scene sets inspector fields before Awake; to do the same,
	/// add components to an inactive object, assign the fields, then SetActive(true).
	/// One frame (RunFrame) runs, in order: pending Start calls, Update, coroutines waiting on
	/// null/WaitForSeconds/an AsyncOperation, onFrame(scaled delta), OnGUI, coroutines waiting on
	/// WaitForEndOfFrame, the Destroy queue, then the scene loads requested so far (see SceneManager). A frame is 1/60 s of unscaled time; Time.deltaTime is that times timeScale.
	/// Exceptions thrown inside a message, coroutine, onFrame or sceneLoaded handler are caught as in
	/// Unity: written to standard error, added to `log` and to `exceptions`.
	/// Reset: marks every object destroyed without calling OnDisable/OnDestroy (no game code runs),
	/// clears scenes (the active scene becomes an empty one named ""), pending loads, coroutines,
	/// SceneManager.sceneLoaded handlers, time (0, timeScale 1), input, logs, exceptions, opened URLs,
	/// quitRequested, crash reports, screen size and language to their defaults, Debug.unityLogger.logEnabled
	/// to true and Random to seed 0; reloads PlayerPrefs from prefsPath (or GAME_PREFS, else
	/// "game.prefs") without deleting any file; then raises onReset. onFrame/onReset stay subscribed.
	/// </summary>
	public static class EngineHost
	{
		public static event Action<float> onFrame;
		public static event Action onReset;

		/// <summary>Every Debug line in order (errors as "Error: ...", warnings as "Warning: ..."), whether or not logEnabled.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>Exceptions caught inside messages, coroutines, onFrame or sceneLoaded handlers.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		public static Vector3 mousePosition;
		public static SystemLanguage systemLanguage = SystemLanguage.ChineseSimplified;
		public static List<string> openedUrls = new List<string>();
		public static bool quitRequested;
		/// <summary>Screen.width/height (the game's own reference size, landscape).</summary>
		public static int screenWidth = 1334, screenHeight = 750;
		/// <summary>What CrashReport.reports answers.</summary>
		public static List<CrashReport> crashReports = new List<CrashReport>();
		/// <summary>What the last frame's OnGUI pass drew (see GUILayout); guiClick: the button to press in the next pass (-1: none).</summary>
		public static List<string> gui = new List<string>();
		public static int guiClick = -1;
		internal static int guiButtons;

		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>
		/// Makes a root object stand for a prefab asset: it leaves the scenes (no scene load or unload
		/// destroys it), it and its children get no messages (they count as inactive in hierarchy) but keep
		/// their activeSelf, so Instantiate makes active copies of it as Unity does from a prefab.
		/// </summary>
		public static void MarkAsPrefab(GameObject go)
		{
			go.m_prefab = true;
			go.m_scene = null;
			Engine.Refresh(go);
		}

		/// <summary>Input.GetKeyDown(k) answers true until the end of the next frame.</summary>
		public static void PressKey(KeyCode k) { keysDown.Add(k); }

		public static void Reset(string prefsPath = null)
		{
			Engine.Reset();
			log.Clear();
			exceptions.Clear();
			keysDown.Clear();
			mousePosition = Vector3.zero;
			systemLanguage = SystemLanguage.ChineseSimplified;
			openedUrls = new List<string>();
			quitRequested = false;
			screenWidth = 1334;
			screenHeight = 750;
			crashReports = new List<CrashReport>();
			gui = new List<string>();
			guiClick = -1;
			Debug.unityLogger.logEnabled = true;
			Random.InitState(0);
			PlayerPrefs.Reload(prefsPath);
			onReset?.Invoke();
		}

		public static void RunFrame() { Engine.RunFrame(); }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Engine.RunFrame();
		}

		/// <summary>Runs frames until condition is true (checked before each frame) or maxSeconds of unscaled frame time have passed.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			double elapsed = 0;
			while (!condition())
			{
				if (elapsed >= maxSeconds - 1e-6) return condition();
				Engine.RunFrame();
				elapsed += Engine.Step;
			}
			return true;
		}

		internal static void RaiseFrame(float dt)
		{
			if (onFrame == null) return;
			foreach (Action<float> handler in onFrame.GetInvocationList())
			{
				try { handler(dt); }
				catch (Exception e) { Engine.ReportException(e); }
			}
		}
	}

	internal sealed class SceneData
	{
		internal string name;

		internal SceneData(string name) { this.name = name; }
	}

	internal static class Engine
	{
		internal const float Step = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();

		internal static int frame;
		internal static double time;
		internal static float deltaTime, timeScale = 1f;
		static bool inEndOfFrame;

		internal static readonly List<SceneData> scenes = new List<SceneData>();
		internal static SceneData activeScene = NewActiveScene();
		internal static SceneData loadingScene;	// scene whose sceneLoaded handlers are running
		internal static readonly SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");

		static SceneData NewActiveScene()
		{
			var s = new SceneData("");
			scenes.Add(s);
			return s;
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
			destroyQueue.Clear();
			frame = 0;
			time = 0;
			deltaTime = 0f;
			timeScale = 1f;
			inEndOfFrame = false;
			scenes.Clear();
			activeScene = NewActiveScene();
			loadingScene = null;
			SceneManager.ResetState();
		}

		// ---- frame loop ----

		internal static void RunFrame()
		{
			frame++;
			deltaTime = Step * timeScale;
			time += deltaTime;

			// Start, before a behaviour's first Update; ones added by a Start run in the same pass.
			for (int guard = 0; guard < 100; guard++)
			{
				bool any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (b.m_destroyed || !b.m_on || b.m_started) continue;
					b.m_started = true;
					any = true;
					Send(b, Messages(b).start);
				}
				if (!any) break;
			}

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.m_destroyed && b.m_on && b.m_started) Send(b, Messages(b).update);

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.waitFrame >= frame) continue;
				if (!Alive(c)) { Stop(c); continue; }
				object w = c.wait;
				bool ready;
				if (w is WaitForEndOfFrame || w is Coroutine) ready = false;
				else if (w is WaitForSeconds) ready = time >= c.resumeAt - 1e-6;
				else if (w is AsyncOperation op) ready = op.isDone;
				else ready = true;
				if (ready) Resume(c);
			}

			EngineHost.RaiseFrame(deltaTime);

			// One OnGUI pass a frame.
			EngineHost.gui.Clear();
			EngineHost.guiButtons = 0;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.m_destroyed && b.m_on && b.m_started) Send(b, Messages(b).onGUI);
			EngineHost.guiClick = -1;

			inEndOfFrame = true;
			try
			{
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.done || !(c.wait is WaitForEndOfFrame) || c.waitFrame == frame && c.waitInEndOfFrame) continue;
					if (!Alive(c)) { Stop(c); continue; }
					Resume(c);
				}
			}
			finally { inEndOfFrame = false; }

			FlushDestroyQueue();
			SceneManager.ProcessPending();
			FlushDestroyQueue();
			EngineHost.keysDown.Clear();
		}

		// ---- messages ----

		internal sealed class MessageSet { internal MethodInfo awake, onEnable, start, update, onDisable, onDestroy, onGUI; }

		static readonly Dictionary<Type, MessageSet> messageCache = new Dictionary<Type, MessageSet>();

		static MessageSet Messages(MonoBehaviour b)
		{
			Type type = b.GetType();
			if (!messageCache.TryGetValue(type, out MessageSet m))
			{
				m = new MessageSet
				{
					awake = FindMessage(type, "Awake"),
					onEnable = FindMessage(type, "OnEnable"),
					start = FindMessage(type, "Start"),
					update = FindMessage(type, "Update"),
					onDisable = FindMessage(type, "OnDisable"),
					onDestroy = FindMessage(type, "OnDestroy"),
					onGUI = FindMessage(type, "OnGUI"),
				};
				messageCache[type] = m;
			}
			return m;
		}

		static MethodInfo FindMessage(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}

		static void Send(MonoBehaviour b, MethodInfo m)
		{
			if (m == null) return;
			object result;
			try { result = m.Invoke(b, null); }
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); return; }
			if (result is IEnumerator routine) StartCoroutine(b, routine);	// IEnumerator Start()
		}

		internal static void ReportException(Exception e)
		{
			EngineHost.exceptions.Add(e);
			EngineHost.log.Add("Exception: " + e);
			Console.Error.WriteLine(e);
		}

		/// <summary>Brings every MonoBehaviour on go and below in line with its state.</summary>
		internal static void Refresh(GameObject go)
		{
			var list = new List<MonoBehaviour>();
			Collect(go.m_transform, list);
			foreach (MonoBehaviour b in list) Refresh(b);
		}

		static void Collect(Transform t, List<MonoBehaviour> list)
		{
			foreach (Component c in t.m_gameObject.m_components)
				if (c is MonoBehaviour b) list.Add(b);
			foreach (Transform child in t.m_children.ToArray()) Collect(child, list);
		}

		/// <summary>Awake when first active in hierarchy, then OnEnable/OnDisable as it turns on or off; coroutines stop when its object is inactive.</summary>
		internal static void Refresh(MonoBehaviour b)
		{
			GameObject go = b.m_gameObject;
			if (b.m_destroyed || go == null || go.m_destroyed) return;
			if (go.activeInHierarchy && !b.m_awoken)
			{
				b.m_awoken = true;
				Send(b, Messages(b).awake);
				if (b.m_destroyed) return;
			}
			bool on = go.activeInHierarchy && b.m_enabled && b.m_awoken;
			if (on && !b.m_on)
			{
				b.m_on = true;
				Send(b, Messages(b).onEnable);
			}
			else if (!on && b.m_on)
			{
				b.m_on = false;
				Send(b, Messages(b).onDisable);
			}
			if (!go.activeInHierarchy) StopAllCoroutines(b);
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			go.m_scene = CreationScene();
			objects.Add(go);
		}

		internal static SceneData CreationScene() { return loadingScene ?? activeScene; }

		internal static SceneData SceneOf(GameObject go)
		{
			Transform t = go.m_transform;
			while (t.m_parent != null) t = t.m_parent;
			return t.m_gameObject.m_scene;
		}

		/// <summary>Adds a component without sending any message.</summary>
		internal static Component Attach(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (c is MonoBehaviour b) behaviours.Add(b);
			return c;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
			if (go == null || go.m_destroyed) return;
			if (go.m_transform.m_parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_scene = dontDestroyScene;
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj == null || destroyQueue.Contains(obj)) return;
			destroyQueue.Add(obj);
		}

		static void FlushDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			var list = new List<MonoBehaviour>();
			Collect(go.m_transform, list);
			foreach (MonoBehaviour b in list)
				if (b.m_on && !b.m_destroyed) { b.m_on = false; Send(b, Messages(b).onDisable); }
			foreach (MonoBehaviour b in list)
				if (b.m_awoken && !b.m_destroyed) Send(b, Messages(b).onDestroy);
			if (go.m_destroyed) return;
			if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
			MarkDestroyed(go.m_transform);
		}

		static void MarkDestroyed(Transform t)
		{
			GameObject go = t.m_gameObject;
			foreach (Transform child in t.m_children) MarkDestroyed(child);
			foreach (Component c in go.m_components)
			{
				c.m_destroyed = true;
				if (c is MonoBehaviour b) { StopAllCoroutines(b); behaviours.Remove(b); }
			}
			go.m_destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (b.m_on) { b.m_on = false; Send(b, Messages(b).onDisable); }
				if (b.m_awoken && !b.m_destroyed) Send(b, Messages(b).onDestroy);
				StopAllCoroutines(b);
				behaviours.Remove(b);
			}
			c.m_destroyed = true;
			c.m_gameObject?.m_components.Remove(c);
		}

		internal static List<GameObject> Roots(SceneData scene)
		{
			var roots = new List<GameObject>();
			foreach (GameObject go in objects)
				if (go.m_transform.m_parent == null && go.m_scene == scene) roots.Add(go);
			return roots;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static bool Alive(Coroutine c)
		{
			return !c.owner.m_destroyed && c.owner.m_gameObject != null && c.owner.m_gameObject.activeInHierarchy;
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { ReportException(e); more = false; }
			if (c.done) return;	// stopped by its own code
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested);
			c.wait = y;
			c.waitFrame = frame;
			c.waitInEndOfFrame = inEndOfFrame;
			if (y is WaitForSeconds w) c.resumeAt = time + w.m_seconds;
			else if (y is Coroutine child)
			{
				if (child.done) c.wait = null;	// already over: resume next frame
				else (child.waiters ??= new List<Coroutine>()).Add(c);
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			if (c.waiters == null) return;
			foreach (Coroutine w in c.waiters)
				if (!w.done && w.wait == c && Alive(w)) Resume(w);
		}

		static void Stop(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void StopCoroutine(Coroutine c)
		{
			if (c != null) Stop(c);
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.owner, owner)) Stop(c);
		}

		// ---- Instantiate ----

		/// <summary>
		/// Copies original's object tree (the code instantiates only GameObjects and components): every instance field of every
		/// component is copied (references to objects of the copied tree are pointed at their copies,
		/// arrays, List&lt;T&gt; and [Serializable] classes of the game are copied too); then Awake/OnEnable
		/// run on the active copies.
		/// </summary>
		internal static T Instantiate<T>(T original) where T : Object
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.m_gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(source.m_transform, map, pairs);
			foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
			root.m_name = source.m_name + "(Clone)";
			root.m_transform.m_localPosition = source.m_transform.position;
			Refresh(root);
			return (T)map[original];
		}

		static GameObject CopyTree(Transform src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject from = src.m_gameObject;
			var go = new GameObject(from.m_name);
			go.m_activeSelf = from.m_activeSelf;
			map[from] = go;
			foreach (Component c in from.m_components)
			{
				if (c.m_destroyed) continue;
				Component copy = c is Transform ? go.m_transform : Attach(go, c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.m_children)
			{
				GameObject childCopy = CopyTree(child, map, pairs);
				childCopy.m_transform.m_parent = go.m_transform;
				go.m_transform.m_children.Add(childCopy.m_transform);
			}
			return go;
		}

		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool serializedOnly = false)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(FieldFlags))
				{
					if (f.IsDefined(typeof(NotCopiedAttribute), false)) continue;
					if (serializedOnly && f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map));
				}
			}
		}

		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : uo;
			Type t = v.GetType();
			if (v is Delegate d) return CloneDelegate(d, map);
			if (t.IsValueType || v is string) return v;
			if (map.TryGetValue(v, out object seen)) return seen;
			if (v is Array a && a.Rank == 1)
			{
				var na = (Array)a.Clone();
				map[v] = na;
				for (int i = 0; i < na.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var src = (IList)v;
				var nl = (IList)Activator.CreateInstance(t, src.Count);
				map[v] = nl;
				foreach (object item in src) nl.Add(CloneValue(item, map));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& !t.Assembly.GetName().Name.StartsWith("System"))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, map, true);
				return n;
			}
			return v;
		}

		/// <summary>A listener aimed into the copied tree (a component's method, or a lambda whose captured objects are there) is aimed at the copies.</summary>
		static Delegate CloneDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate[] parts = d.GetInvocationList();
			if (parts.Length > 1)
			{
				Delegate combined = null;
				foreach (Delegate part in parts) combined = Delegate.Combine(combined, CloneDelegate(part, map));
				return combined;
			}
			object target = d.Target, newTarget = target;
			if (target is Object o)
			{
				if (map.TryGetValue(o, out object mapped)) newTarget = mapped;
			}
			else if (target != null && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
			{
				FieldInfo[] fields = target.GetType().GetFields(FieldFlags);
				bool intoTree = false;
				foreach (FieldInfo f in fields)
					if (f.GetValue(target) is Object fo && map.ContainsKey(fo)) intoTree = true;
				if (intoTree)
				{
					newTarget = RuntimeHelpers.GetUninitializedObject(target.GetType());
					foreach (FieldInfo f in fields) f.SetValue(newTarget, CloneValue(f.GetValue(target), map));
				}
			}
			return newTarget == target ? d : Delegate.CreateDelegate(d.GetType(), newTarget, d.Method);
		}
	}
}
