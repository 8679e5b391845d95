// Stand-in for the Unity engine: the player loop, scene loading and the host's controls (a
// class of the stand-in's own, not of the engine). Not the engine; see README.md.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building;
		internal static int frame;
		internal static double scaledTime;
		internal static string pendingScene;
		internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string LoadedScene { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void Register(string sceneName, Action build) { scenes[sceneName] = build; }
		public static void HoldKey(KeyCode key) { if (keysHeld.Add(key)) keysDown.Add(key); }
		public static void ReleaseKey(KeyCode key) { keysHeld.Remove(key); }
		public static void SetReachability(NetworkReachability value) { reachability = value; }

		public static void LoadScene(string sceneName)
		{
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.root.gameObject.keep) go.DestroyTree();
			Console.WriteLine("[scene] " + sceneName);
			LoadedScene = sceneName;
			building = true;
			try { scenes[sceneName](); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) go.AwakeTree();
		}

		// Runs one frame of 1/60 s; input, such as a tap, is delivered after the Start calls.
		public static void Frame(Action input = null)
		{
			frame++;
			scaledTime += Time.deltaTime;
			RunStarts();
			if (input != null) input();
			// FixedUpdate runs exactly once per frame here, and not at all while timeScale is 0.
			// Unity runs it as many times as its fixed step fits into the elapsed time, which can
			// be zero or several.
			if (Time.timeScale != 0) Send("FixedUpdate");
			Physics2D.Step();
			// No LateUpdate follows here, unlike Unity, which calls it on each behaviour after all
			// Update calls.
			Send("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.stopped || co.owner.destroyed) { coroutines.Remove(co); continue; }
				if (co.Ready && co.owner.gameObject.activeInHierarchy) co.Step();
			}
			coroutines.RemoveAll(co => co.stopped);
			keysDown.Clear();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.DestroyTree();
			objects.Clear();
			coroutines.Clear();
			keysHeld.Clear();
			keysDown.Clear();
			scenes.Clear();
			Physics2D.contacts.Clear();
			frame = 0;
			scaledTime = 0;
			Time.timeScale = 1;
			pendingScene = null;
			LoadedScene = null;
			QuitRequested = false;
			reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && go.activeInHierarchy) yield return mb;
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in Live())
					if (!mb.started) { any = true; mb.started = true; mb.Send("Start"); }
			}
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in Live())
			{
				if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				if (!mb.started) { mb.started = true; mb.Send("Start"); }
				mb.Send(message);
			}
		}

		// As the engine does, an exception in a script is printed and the frame goes on.
		internal static void Report(Exception e)
		{
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) { found = m; break; }
			return methods[(type, name)] = found;
		}
	}
}
