// Stand-in for the Unity player loop (headless engine replacement): the host steps frames of 1/60 s
// and this runs Awake/OnEnable, Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, camera
// renders, OnGUI, deferred destroys and scene loads, and reports what the app does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Headless
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly List<Component> buildQueue = new List<Component>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obj, float due)> timedDestroys = new List<(Object, float)>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int buildDepth;
		static string pendingScene;

		public static int Frame { get; private set; }
		internal static float time;
		public static string ActiveScene { get; internal set; } = string.Empty;

		/// <summary>Builds the named scene's objects; set by the host (the player).</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Each line the app reports ("scene: X", "url: X", "sound: X", "quit", "log: X").</summary>
		public static Action<string> Echo;
		public static readonly List<string> Lines = new List<string>();
		/// <summary>Exceptions thrown by the app's messages and coroutines; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Report(string kind, string text = null)
		{
			string line = text == null ? kind : kind + ": " + text;
			Lines.Add(line);
			Echo?.Invoke(line);
		}

		public static void ReportError(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Errors.Add(e);
			Report("exception", e.GetType().Name + ": " + e.Message);
		}

		// ---------- objects and lifecycle ----------

		internal static void Register(GameObject g) { Objects.Add(g); }

		/// <summary>Runs build with Awake/OnEnable held back, then sends them in creation order, as a scene load does.</summary>
		public static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally
			{
				if (--buildDepth == 0)
				{
					List<Component> queue = buildQueue.ToList();
					buildQueue.Clear();
					foreach (Component c in queue) c.inBuild = false;
					foreach (Component c in queue)
						if (!c.destroyed && c.go.activeInHierarchy) Activate(c);
				}
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (buildDepth > 0) { c.inBuild = true; buildQueue.Add(c); return; }
			if (c.go.activeInHierarchy) Activate(c);
		}

		static void Activate(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.inBuild) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(mb, "Awake");
				if (c.destroyed || !c.go.activeInHierarchy) return;
			}
			if (mb.enabled && !c.live)
			{
				c.live = true;
				Send(mb, "OnEnable");
			}
			if (!c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
		}

		static void Deactivate(Component c)
		{
			if (!c.live) return;
			c.live = false;
			Send((MonoBehaviour)c, "OnDisable");
		}

		internal static void OnActivationChanged(GameObject g, bool active)
		{
			foreach (Component c in g.components.ToList())
			{
				if (c.destroyed) continue;
				if (active) Activate(c);
				else if (c is MonoBehaviour) Deactivate(c);
			}
			foreach (Transform child in g.transform.children.ToList())
				if (child.gameObject.activeSelf) OnActivationChanged(child.gameObject, active);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour) || b.destroyed || b.go == null) return;
			if (!b.enabled) Deactivate(b);
			else if (b.go.activeInHierarchy) Activate(b);
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keepOnLoad = true;
		}

		internal static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject g in Objects.ToList())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (g is T self) list.Add(self);
				list.AddRange(g.GetComponents<T>());
			}
			return list.ToArray();
		}

		// ---------- messages ----------

		static MethodInfo FindMessage(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType == typeof(int)))
					{
						found = m;
						break;
					}
				}
				if (found != null) break;
			}
			messages[(type, name)] = found;
			return found;
		}

		/// <summary>Calls the named message on the behaviour whatever its access, as Unity does.</summary>
		internal static bool Send(MonoBehaviour mb, string name, int arg = 0)
		{
			MethodInfo m = FindMessage(mb.GetType(), name);
			if (m == null) return false;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (Exception e) { ReportError(e); }
			return true;
		}

		static void SendAll(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (mb.live && mb.started && !mb.destroyed) Send(mb, name);
		}

		static void RunStarts()
		{
			// Start may add components; their Start runs in the same pass, before any Update.
			for (int pass = 0; pass < 10 && pendingStart.Any(c => c.live && !c.started && !c.destroyed); pass++)
			{
				List<Component> list = pendingStart.ToList();
				pendingStart.Clear();
				foreach (Component c in list)
				{
					if (c.destroyed || c.started) continue;
					if (!c.live) { pendingStart.Add(c); continue; }
					c.started = true;
					Send((MonoBehaviour)c, "Start");
				}
			}
		}

		// ---------- coroutines and Invoke ----------

		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public int resumeFrame;
			public float resumeTime;
			public bool done;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				ReportError(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
				return null;
			}
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			Advance(r);
			if (!r.done) routines.Add(r);
			return new Coroutine(r);
		}

		static void Advance(Routine r)
		{
			while (true)
			{
				IEnumerator top = r.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { ReportError(e); r.done = true; return; }
				if (!moved)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { r.done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.wait = y;
				r.resumeFrame = Frame + 1;
				if (y is WaitForSeconds ws) r.resumeTime = time + ws.seconds;
				return;
			}
		}

		static bool Ready(Routine r)
		{
			switch (r.wait)
			{
				case WaitForSeconds _: return time >= r.resumeTime - 1e-5f;
				case WWW www: return www.isDone;
				case Coroutine c: return c.routine.done;
				default: return Frame >= r.resumeFrame;
			}
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { r.done = true; continue; }
				if (Ready(r)) Advance(r);
			}
			routines.RemoveAll(r => r.done);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add((owner, method, time + delay));
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToList())
			{
				if (inv.due > time + 1e-5f) continue;
				invokes.Remove(inv);
				if (inv.owner.destroyed) continue;
				MethodInfo m = null;
				for (Type t = inv.owner.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) { Report("warning", "Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
				try { m.Invoke(inv.owner, null); }
				catch (Exception e) { ReportError(e); }
			}
		}

		// ---------- destroy and scenes ----------

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			if (t > 0) timedDestroys.Add((obj, time + t));
			else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void RunDestroys()
		{
			foreach (var d in timedDestroys.ToList())
				if (d.due <= time + 1e-5f) { timedDestroys.Remove(d); Destroy(d.obj, 0); }
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToList()) DestroyNow(c);
				g.destroyed = true;
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				Objects.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is Transform) { c.destroyed = true; return; }
				if (c is MonoBehaviour mb)
				{
					Deactivate(c);
					if (c.awoken) Send(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static void LoadScene(string name) { pendingScene = name; }

		static void RunSceneLoad()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in Objects.ToList())
				if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			RunDestroys();
			ActiveScene = name;
			Report("scene", name);
			Build(() => SceneBuilder?.Invoke(name));
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (mb.live && mb.go.transform.root.gameObject.keepOnLoad) Send(mb, "OnLevelWasLoaded");
		}

		// ---------- the frame ----------

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Step()
		{
			Frame++;
			// Time comes from the frame count, exactly 1/60 s per frame, so it never follows the
			// wall clock the way Unity's frame time does.
			time = (float)(Frame * (double)FrameTime);
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
			// per frame on its own fixed time step.
			SendAll("FixedUpdate");
			SendAll("Update");
			RunRoutines();
			RunInvokes();
			SendAll("LateUpdate");
			Camera[] cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
			// Every camera's OnPreRender runs before any camera's OnPostRender here, whereas Unity
			// sends each camera its pair in turn as it renders that camera.
			foreach (string message in new[] { "OnPreRender", "OnPostRender" })
				foreach (Camera cam in cameras)
					foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>()) if (mb.live) Send(mb, message);
			GUI.calls.Clear();
			// OnGUI is sent once per frame here, while Unity calls it several times per frame,
			// once for each GUI event such as layout and repaint.
			SendAll("OnGUI");
			RunDestroys();
			RunSceneLoad();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Destroys every object and clears the clock, input and reports, for a fresh start.</summary>
		public static void Reset()
		{
			pendingScene = null;
			foreach (GameObject g in Objects.ToList())
				if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			RunDestroys();
			Objects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			buildQueue.Clear();
			routines.Clear();
			invokes.Clear();
			timedDestroys.Clear();
			Frame = 0;
			time = 0;
			ActiveScene = string.Empty;
			Lines.Clear();
			Errors.Clear();
			QuitRequested = false;
			Device.Reset();
			Resources.cache.Clear();
			GUI.calls.Clear();
		}
	}
}
