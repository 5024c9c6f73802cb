// The engine stand-in's own side: what Unity does around the scripts (the frame loop, messages,
// coroutines, Invoke, scenes, Destroy, Instantiate), and the host API that the example and the
// tests drive it with. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Standin
{
	public static class Host
	{
		/// <summary>Game time of one frame, in seconds.</summary>
		public const float FrameTime = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, MethodInfo method, float at)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
		static readonly List<Func<bool>> tickers = new List<Func<bool>>();
		static readonly List<(int frame, Action action)> nextFrame = new List<(int, Action)>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static List<(FieldInfo field, object value)> staticSnapshot;
		static string pendingScene;
		static bool building, sceneLoadedOnce;

		public static readonly List<(LogType type, string message)> Log = new List<(LogType, string)>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static bool EchoLog = true;
		public static string ActiveScene { get; private set; }
		public static int FrameCount { get; private set; }

		// ---- host API ----

		public static void RegisterScene(string name, Action build)
		{
			sceneBuilders[name] = build;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		/// <summary>Builds the named scene now, as the player starts the app.</summary>
		public static void LoadFirstScene(string name) { LoadScene(name); }

		/// <summary>Runs one frame: Start, Update, coroutines, Invoke, tweens, then Destroy and scene loads.</summary>
		public static void Frame()
		{
			FrameCount++;
			// Each frame lasts exactly FrameTime of game time, scaled by timeScale, while Unity
			// measures the real time that passed between frames.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours().Where(b => !b.started).ToList())
			{
				if (!Runs(b) || b.started) continue;
				b.started = true;
				if (FindMethod(b.GetType(), "Start", 0) is MethodInfo start)
				{
					if (start.ReturnType == typeof(IEnumerator)) StartCoroutine(b, (IEnumerator)Call(b, start));
					else Call(b, start);
				}
			}
			// Only Update is sent. There is no FixedUpdate or LateUpdate step, both of which Unity
			// also runs as part of its frame.
			foreach (var b in Behaviours().Where(b => b.started).ToList())
				if (Runs(b)) SendMessage(b, "Update");
			var actions = nextFrame.Where(a => a.frame < FrameCount).ToList();
			nextFrame.RemoveAll(a => a.frame < FrameCount);
			foreach (var a in actions) Guard(a.action);
			foreach (var c in coroutines.ToList())
				if (!c.done && c.steppedFrame < FrameCount && !(c.waitFor is WaitForEndOfFrame) && Ready(c)) Step(c);
			foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-5f).ToList())
			{
				invokes.Remove(inv);
				if (inv.owner != null) Call(inv.owner, inv.method);
			}
			foreach (var t in tickers.ToList())
				if (!Guard(t)) tickers.Remove(t);
			foreach (var c in coroutines.ToList())
				if (!c.done && c.waitFor is WaitForEndOfFrame) Step(c);
			coroutines.RemoveAll(c => c.done);
			EndOfFrame();
			Input.NextFrame();
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until no coroutine, Invoke, tween or scheduled call is pending; false past the limit.</summary>
		public static bool Settle(float limitSeconds = 60f)
		{
			for (float t = 0; t < limitSeconds; t += FrameTime)
			{
				if (!Pending()) return true;
				Frame();
			}
			return !Pending();
		}

		public static bool Pending()
		{
			return coroutines.Any(c => !c.done) || invokes.Count > 0 || tickers.Count > 0 || nextFrame.Count > 0
				|| pendingScene != null || destroyQueue.Count > 0 || Behaviours().Any(b => !b.started && Runs(b));
		}

		/// <summary>Keeps the object out of the scene (an asset) until it is instantiated.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (var g in Subtree(go)) { g.isPrefab = true; objects.Remove(g); }
			return go;
		}

		/// <summary>A fresh app: no objects, prefs, log, time or input, and the game's statics as at start.</summary>
		public static void Reset(params Assembly[] gameAssemblies)
		{
			sceneBuilders.Clear(); sceneOrder.Clear();
			Log.Clear(); OpenedUrls.Clear();
			PlayerPrefs.DeleteAll();
			Device.Reset();
			FacebookAccount.Reset(); Push.Reset(); Store.Reset();
			if (staticSnapshot == null)
			{
				staticSnapshot = new List<(FieldInfo, object)>();
				foreach (var t in gameAssemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
					foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly) staticSnapshot.Add((f, f.GetValue(null)));
			}
			NewProcess();
		}

		/// <summary>The app starts again on the same phone: the prefs, the phone, its accounts, the log and the
		/// scenes stay; objects, coroutines, Invoke, time, input, the SDKs' session and the game's statics start
		/// afresh, and the first scene loads.</summary>
		public static void Relaunch()
		{
			NewProcess();
			LoadFirstScene(sceneOrder[0]);
		}

		static void NewProcess()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); tickers.Clear(); nextFrame.Clear(); destroyQueue.Clear();
			pendingScene = null; ActiveScene = null; sceneLoadedOnce = false; building = false;
			QuitRequested = false; FrameCount = 0;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Input.Reset();
			Facebook.Unity.FB.Reset(); OneSignal.builder = null; Ads.Reset();
			foreach (var (f, v) in staticSnapshot) f.SetValue(null, v);
		}

		/// <summary>The app is quitting: every behaviour hears OnApplicationQuit.</summary>
		public static void Quit()
		{
			// Only the message is sent and nothing is destroyed, while in Unity quitting goes on
			// to send OnDisable and OnDestroy to the objects still loaded.
			foreach (var b in Behaviours().ToList()) SendMessage(b, "OnApplicationQuit");
		}

		/// <summary>The app goes to the background and back: OnApplicationPause(true), then (false).</summary>
		public static void Pause(bool paused)
		{
			// Only OnApplicationPause is sent, while Unity also sends OnApplicationFocus when the
			// app leaves or regains the foreground.
			foreach (var b in Behaviours().ToList()) SendMessage(b, "OnApplicationPause", paused);
		}

		/// <summary>Calls a method of a component of the named active object, as a button's click does.</summary>
		public static void Click(string objectName, string methodName, params object[] args)
		{
			var go = GameObject.Find(objectName) ?? throw new ArgumentException("no active object " + objectName);
			if (go.GetComponent<UnityEngine.UI.Selectable>() is UnityEngine.UI.Selectable s && !s.interactable)
			{
				Write(LogType.Warning, objectName + " is not interactable");
				return;
			}
			foreach (var c in go.components.OfType<MonoBehaviour>())
			{
				var m = FindMethod(c.GetType(), methodName, args.Length);
				if (m == null) continue;
				var ps = m.GetParameters();
				Call(c, m, args.Select((a, i) => Convert.ChangeType(a, ps[i].ParameterType)).ToArray());
				return;
			}
			throw new ArgumentException("no method " + methodName + " on " + objectName);
		}

		/// <summary>Input for the next frame (cleared after it).</summary>
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void Touch(Vector2 position, TouchPhase phase) { Input.touches.Add(new Touch { position = position, phase = phase }); }
		public static void MouseClick(Vector3 position) { Input.mouseDown = true; Input.mousePosition = position; }
		public static Gyroscope Gyro { get { return Input.gyro; } }

		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		/// <summary>Lines of the log since the given count, for the host to print.</summary>
		public static IEnumerable<string> LogSince(int count) { return Log.Skip(count).Select(l => l.message); }

		// ---- for the other stand-ins ----

		/// <summary>Calls the ticker each frame while it returns true (tweens).</summary>
		internal static void AddTicker(Func<bool> ticker) { tickers.Add(ticker); }
		/// <summary>Calls the action on the next frame (SDK callbacks).</summary>
		internal static void NextFrame(Action action) { nextFrame.Add((FrameCount, action)); }

		internal static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Log.Add((type, text));
			if (EchoLog) Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
		}

		// ---- object model ----

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void KeepOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.keepOnLoad = true;
		}

		internal static void Destroy(Object obj)
		{
			if (obj is object && !obj.destroyed && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		internal static void ComponentAdded(Component c)
		{
			var go = c.gameObject;
			if (building || go.isPrefab || !go.activeInHierarchy) return;
			if (c is MonoBehaviour b) Wake(b);
		}

		/// <summary>Sends Awake / OnEnable or OnDisable through the subtree whose active state changed.</summary>
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (building || go.isPrefab || wasActive == go.activeInHierarchy) return;
			foreach (var g in Subtree(go).Where(g => g == go || g.activeSelfValue).ToList())
			{
				if (go.activeInHierarchy) Activate(g);
				else
					foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					{
						Disable(b);
						StopCoroutines(b);
					}
			}
		}

		static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy || g.isPrefab) return;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
		}

		/// <summary>Awake once, then OnEnable unless it already had it.</summary>
		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; SendMessage(b, "Awake"); }
			if (b.enabledValue && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) { b.live = true; SendMessage(b, "OnEnable"); }
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (b.live) { b.live = false; SendMessage(b, "OnDisable"); }
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToList())
				foreach (var g in Subtree(child.gameObject)) yield return g;
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>());
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.live; }

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				var obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (obj.destroyed) continue;
				if (obj is GameObject go)
				{
					DestroyTree(go);
					go.transform.SetParentQuiet(null);
				}
				else if (obj is Component c)
				{
					if (c is MonoBehaviour b) { Disable(b); StopCoroutines(b); }
					c.destroyed = true;
				}
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		/// <summary>As in Unity, the whole hierarchy hears OnDisable, its components still in place, before any of it is destroyed.</summary>
		static void DestroyTree(GameObject root)
		{
			foreach (var g in Subtree(root).ToList())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Disable(b);
			foreach (var g in Subtree(root).Reverse().ToList()) DestroyNow(g);
		}

		static void DestroyNow(GameObject g)
		{
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
			{
				Disable(b);
				if (b.awoken) SendMessage(b, "OnDestroy");
				StopCoroutines(b);
			}
			foreach (var c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}

		static void SetParentQuiet(this Transform t, Transform parent)
		{
			if (t.parentValue != null) t.parentValue.children.Remove(t);
			t.parentValue = parent;
		}

		// ---- scenes ----

		internal static void RequestScene(string name) { pendingScene = name; }

		static void LoadScene(string name)
		{
			if (!sceneBuilders.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			foreach (var g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyTree(g);
			int before = objects.Count;
			building = true;
			try { build(); }
			finally { building = false; }
			ActiveScene = name;
			var built = objects.Skip(before).ToList();
			foreach (var g in built) Activate(g);
			if (sceneLoadedOnce)
				foreach (var b in Behaviours().ToList())
					if (Runs(b)) SendMessage(b, "OnLevelWasLoaded", sceneOrder.IndexOf(name));
			sceneLoadedOnce = true;
		}

		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

		// ---- Instantiate: copies the hierarchy and the serialized fields, references into the copy remapped ----

		internal static Object Instantiate(Object original)
		{
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try { copy = CopyTree(root, null, map); }
			finally { building = wasBuilding; }
			copy.name = root.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component).ToList())
				CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (!building) foreach (var g in Subtree(copy).ToList()) Activate(g);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag };
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			var st = (RectTransform)source.transform;
			var t = (RectTransform)go.transform;
			t.localScale = st.localScale; t.localPosition = st.localPosition; t.localEulerAngles = st.localEulerAngles; t.anchoredPosition = st.anchoredPosition;
			if (parent != null) { t.parentValue = parent; parent.children.Add(t); }
			foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(nc);
				if (c is Behaviour b) ((Behaviour)nc).enabledValue = b.enabledValue;
				map[c] = nc;
			}
			foreach (var child in source.transform.children) CopyTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != null && !IsEngineBase(type); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Fields marked [NonSerialized] or readonly still pass this check and are
					// copied, though Unity serializes neither.
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					var v = f.GetValue(from);
					if (v is Object o) f.SetValue(to, map.TryGetValue(o, out var m) ? m : o);
					else if (v is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var na = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) na.SetValue(a.GetValue(i) is Object e && map.TryGetValue(e, out var me) ? me : a.GetValue(i), i);
						f.SetValue(to, na);
					}
					else if (v is Array va) f.SetValue(to, va.Clone());
					else if (v is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						var nl = (IList)Activator.CreateInstance(f.FieldType);
						foreach (var e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e);
						f.SetValue(to, nl);
					}
					else if (v == null || f.FieldType.IsValueType || v is string) f.SetValue(to, v);
				}
			}
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object);
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			if (methodCache.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
			return methodCache[key] = m;
		}

		/// <summary>Calls the message if the behaviour has it, with the arguments it takes (none or the given one).</summary>
		internal static void SendMessage(MonoBehaviour b, string message, object arg = null)
		{
			var m = arg != null ? FindMethod(b.GetType(), message, 1) : null;
			if (m != null) { Call(b, m, arg); return; }
			m = FindMethod(b.GetType(), message, 0);
			if (m != null) Call(b, m);
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (!b.awoken || b.destroyed) return;
			if (b.enabledValue) Wake(b); else Disable(b);
		}

		/// <summary>Exceptions in scripts are logged and the frame goes on, as in Unity.</summary>
		static object Call(MonoBehaviour b, MethodInfo m, params object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		static bool Guard(Func<bool> f)
		{
			try { return f(); }
			catch (Exception e) { LogException(e); return false; }
		}

		static void Guard(Action a) { Guard(() => { a(); return false; }); }

		internal static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			switch (c.waitFor)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
				case Coroutine inner: return inner.done;
				default: return true;
			}
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.done = true; return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y;
				c.steppedFrame = FrameCount;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
		{
			var m = FindMethod(owner.GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called."); return; }
			invokes.Add((owner, m, Time.time + delay));
		}
	}
}
