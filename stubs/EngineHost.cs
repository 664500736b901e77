// Stand-in for the Unity player: the host side that the example and the tests use in Unity's place.
// It holds the scene's objects and runs frames: pending scene load, Starts, fixed steps (0.02 s) with physics,
// Updates, Invokes, coroutines, end-of-frame destroys. Game time advances only through frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FixedStep = 0.02f;

		// what the host records for whoever drives it
		public static readonly List<string> Log = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static readonly List<string> OpenedURLs = new List<string>();
		public static Texture2D CursorTexture;
		public static string[] Joysticks = new string[0];
		public static Vector3 MousePosition;
		public static bool QuitRequested { get; internal set; }

		class Scene { public string name; public Action build; }
		class Invocation { public MonoBehaviour target; public string method; public double due; }
		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public int yieldFrame;
			public double resumeAt;
			public Coroutine handle = new Coroutine();
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Scene> scenes = new List<Scene>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> deferred = new List<Component>();
		static int deferDepth;
		static int pendingScene = -1;
		static double fixedAccumulator;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		internal static HashSet<string> buttonsUp = new HashSet<string>(), pendingButtons = new HashSet<string>();
		internal static int activeScene = -1;
		internal static int frameCount;
		internal static bool inFixedStep;

		public static void AddScene(string name, Action build) { scenes.Add(new Scene { name = name, build = build }); }
		// builds objects as a scene load does: every Awake and OnEnable comes after the whole build
		public static void Build(Action build) { Deferred(build); }
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
		public static void ReleaseButton(string buttonName) { pendingButtons.Add(buttonName); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame(1f / 60f);
		}

		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.Advance(deltaTime);
			keysDown = pendingKeys; pendingKeys = new HashSet<KeyCode>();
			buttonsUp = pendingButtons; pendingButtons = new HashSet<string>();
			if (pendingScene >= 0) LoadNow();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= FixedStep - 1e-6)
			{
				fixedAccumulator -= FixedStep;
				inFixedStep = true;
				ForEachLive(c => c.started, c => Call(c, "FixedUpdate"));
				ForEachLive(c => c is IPhysicsBody, c => ((IPhysicsBody)c).Step(FixedStep));
				inFixedStep = false;
			}
			ForEachLive(c => c.started, c => Call(c, "Update"));
			RunInvokes();
			RunCoroutines();
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
		}

		public static void Reset()
		{
			objects.Clear(); scenes.Clear(); toDestroy.Clear(); invokes.Clear(); routines.Clear(); deferred.Clear();
			Log.Clear(); Exceptions.Clear(); OpenedURLs.Clear();
			CursorTexture = null; Joysticks = new string[0]; MousePosition = Vector3.zero; QuitRequested = false;
			keysDown.Clear(); pendingKeys.Clear(); buttonsUp.Clear(); pendingButtons.Clear();
			deferDepth = 0; pendingScene = -1; activeScene = -1; frameCount = 0; fixedAccumulator = 0; inFixedStep = false;
			Time.Reset(); Application.Reset(); Screen.Reset(); SystemInfo.Reset(); QualitySettings.Reset(); Cursor.visible = true;
			PlayerPrefs.Reset(); Resources.Reset(); Random.Reset(); EventSystem.current = null;
			Social.Active = null; SceneManagement.SceneManager.Reset(); GooglePlayGames.PlayGamesService.Reset();
		}

		// scenes
		internal static int SceneCount { get { return scenes.Count; } }
		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].name : string.Empty; }
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
		internal static void RequestScene(int index) { pendingScene = index; }

		static void LoadNow()
		{
			int index = pendingScene;
			pendingScene = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			activeScene = index;
			Time.LevelLoaded();
			Deferred(scenes[index].build);
			SceneManagement.SceneManager.Loaded();
		}

		// objects and the lifecycle
		internal static void Register(GameObject go) { objects.Add(go); }
		internal static GameObject[] SceneObjects() { return objects.ToArray(); }

		internal static void Deferred(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth > 0) return;
			List<Component> list = deferred;
			deferred = new List<Component>();
			foreach (Component c in list) if (!c.destroyed && c.go.activeInHierarchy) Awaken(c);
		}

		internal static bool NeedsRectTransform(Type t)
		{
			return typeof(UI.Graphic).IsAssignableFrom(t) || typeof(UI.Selectable).IsAssignableFrom(t) || typeof(UI.LayoutElement).IsAssignableFrom(t);
		}

		internal static void ComponentAdded(Component c)
		{
			if (deferDepth > 0) deferred.Add(c);
			else if (c.go.activeInHierarchy) Awaken(c);
		}

		static void Awaken(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.go.activeInHierarchy && !c.enabledCalled)
			{
				c.enabledCalled = true;
				Call(c, "OnEnable");
			}
		}

		static void Disable(Component c)
		{
			if (!c.enabledCalled) return;
			c.enabledCalled = false;
			Call(c, "OnDisable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (active) ComponentAdded(c);
				else Disable(c);
			}
			if (!active) StopCoroutines(r => r.owner.go == go);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || !b.go.activeInHierarchy) return;
			if (b.enabled) Awaken(b);
			else Disable(b);
		}

		static void RunStarts()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (Component c in AllComponents())
				{
					if (c.started || !c.awoken || !Live(c)) continue;
					c.started = true;
					again = true;
					Call(c, "Start");
				}
			}
		}

		static bool Live(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.destroyed && c.go.activeInHierarchy && (b == null || b.enabled);
		}

		static List<Component> AllComponents()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject go in objects) all.AddRange(go.components);
			return all;
		}

		static void ForEachLive(Predicate<Component> which, Action<Component> act)
		{
			foreach (Component c in AllComponents()) if (Live(c) && which(c)) act(c);
		}

		static void SendToAll(string message, params object[] args)
		{
			foreach (Component c in AllComponents()) if (c.awoken && !c.destroyed) Call(c, message, args);
		}

		internal static void Quit()
		{
			SendToAll("OnApplicationQuit");
			// This only sets a flag, which stops the loop in Run; the Unity player would shut down
			// instead.
			QuitRequested = true;
		}

		// magic methods are found whatever their access, in base classes too
		internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
			methods[key] = found;
			return found;
		}

		static void Call(Component c, string name, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), name, args.Length);
			if (m == null) return;
			try
			{
				IEnumerator routine = m.Invoke(c, args.Length == 0 ? null : args) as IEnumerator;
				if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		// destroying
		internal static void DestroyLater(Object o)
		{
			if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				// Here destroying a Transform throws InvalidOperationException; Unity only logs an
				// error and leaves the Transform in place.
				if (c is Transform) throw new InvalidOperationException("Can't destroy Transform component of " + c.name);
				Disable(c);
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			foreach (Component c in go.components.ToArray()) Disable(c);
			foreach (Component c in go.components.ToArray()) if (c.awoken) Call(c, "OnDestroy");
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		// Invoke
		internal static void AddInvoke(MonoBehaviour target, string method, float seconds)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.now + seconds });
		}

		static void RunInvokes()
		{
			invokes.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.due > Time.now + 1e-6) break;
				invokes.Remove(i);
				if (i.target == null) continue;
				MethodInfo m = FindMethod(i.target.GetType(), i.method);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called."); continue; }
				try { m.Invoke(i.target, null); }
				catch (TargetInvocationException e) { Report(e.InnerException); }
			}
		}

		// coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { StopCoroutines(r => r.owner == owner); }

		static void StopCoroutines(Predicate<Routine> which)
		{
			foreach (Routine r in routines.FindAll(which)) Finish(r);
		}

		static void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done) continue;
				if (r.owner == null || !r.owner.go.activeInHierarchy) { Finish(r); continue; }
				if (Ready(r)) Advance(r);
			}
		}

		static bool Ready(Routine r)
		{
			if (r.wait is WaitForSeconds) return Time.now >= r.resumeAt - 1e-6;
			CustomYieldInstruction custom = r.wait as CustomYieldInstruction;
			if (custom != null) return !custom.keepWaiting;
			Coroutine other = r.wait as Coroutine;
			if (other != null) return other.done;
			// Any yield value other than these three resumes in the next frame's coroutine pass,
			// whatever its type; Unity resumes WaitForEndOfFrame later in the same frame and
			// WaitForFixedUpdate after the next physics step.
			return frameCount > r.yieldFrame;
		}

		static void Advance(Routine r)
		{
			while (!r.handle.done)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(r); return; }
				if (r.handle.done) return;
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { Finish(r); return; }
					continue;
				}
				IEnumerator nested = top.Current as IEnumerator;
				if (nested != null && !(top.Current is CustomYieldInstruction)) { r.stack.Push(nested); continue; }
				r.wait = top.Current;
				r.yieldFrame = frameCount;
				WaitForSeconds seconds = r.wait as WaitForSeconds;
				if (seconds != null) r.resumeAt = Time.now + seconds.seconds;
				return;
			}
		}

		static void Finish(Routine r)
		{
			r.handle.done = true;
			routines.Remove(r);
		}
	}

	interface IPhysicsBody { void Step(float dt); }
}
