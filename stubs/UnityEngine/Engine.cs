// Stand-in for the game engine's runtime (the engine itself can't be had here): scenes, the frame
// loop with Start/Update and coroutines on simulated time, 2D trigger callbacks, keys and clicks.
// Engine is the driver that the example and the tests use; the other classes are the engine's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public bool waiting;
			public double resumeAt;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly List<Action> sceneBuilders = new List<Action>();
		static readonly Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string levelToLoad;
		internal static double now;
		internal static int frameCount;

		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get { return sceneNames.IndexOf(loadedLevelName); } }
		public static bool quit { get; internal set; }

		// The objects of the current scene.
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		// Registers a scene builder; the order of registration is the build order.
		public static void AddScene(string name, Action build)
		{
			int i = sceneNames.IndexOf(name);
			if (i >= 0) {
				sceneBuilders[i] = build;
			} else {
				sceneNames.Add(name);
				sceneBuilders.Add(build);
			}
		}

		internal static string SceneName(int index) { return sceneNames[index]; }

		// Destroys every object of the current scene (statics stay) and builds the named one.
		public static void Load(string name)
		{
			int i = sceneNames.IndexOf(name);
			if (i < 0)
				throw new ArgumentException("no scene " + name);
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects.Clear();
			doomed.Clear();
			coroutines.Clear();
			touching.Clear();
			keys.Clear();
			levelToLoad = null;
			loadedLevelName = name;
			sceneBuilders[i]();
		}

		// Takes the object out of the scene: a prefab is never found, started, updated or touched.
		public static GameObject Prefab(GameObject g)
		{
			g.prefab = true;
			objects.Remove(g);
			foreach (Transform child in g.transform.children)
				Prefab(child.gameObject);
			return g;
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		public static void Click(GameObject g) { g.SendMessage("OnMouseDown"); }

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
				Frame();
		}

		public static void Frame()
		{
			frameCount++;
			now += Time.deltaTime;
			GameObject[] scene = objects.ToArray();
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in scene)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
							live.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in live)
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			Physics();
			foreach (MonoBehaviour b in live)
				if (b.enabled && !b.Gone && b.gameObject.activeInHierarchy)
					Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				bool due = c.waiting ? now >= c.resumeAt - 1e-6 : c.frame < frameCount;
				if (due && coroutines.Contains(c) && !Step(c))
					coroutines.Remove(c);
			}
			DestroyDoomed();
			if (levelToLoad != null)
				Load(levelToLoad);
			keys.Clear();
		}

		// Runs a coroutine to its next yield; false once it has ended.
		internal static bool Step(Coroutine c)
		{
			if (c.owner.Gone)
				return false;
			try {
				if (!c.routine.MoveNext())
					return false;
			} catch (Exception e) {
				Report(c.owner, "coroutine", e);
				return false;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.waiting = wait != null;
			c.resumeAt = c.waiting ? now + wait.seconds : 0;
			c.frame = frameCount;
			return true;
		}

		static void DestroyDoomed()
		{
			Object[] list = doomed.ToArray();
			doomed.Clear();
			foreach (Object o in list) {
				GameObject g = o as GameObject;
				if (g != null) {
					DestroyTree(g);
					g.transform.SetParent(null, false);
				} else if (o is Component) {
					o.destroyed = true;
					((Component)o).gameObject.components.Remove((Component)o);
				} else {
					o.destroyed = true;
				}
			}
			coroutines.RemoveAll(c => c.owner.Gone);
		}

		static void DestroyTree(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Transform child in g.transform.children)
				DestroyTree(child.gameObject);
		}

		// Each pair of enabled colliders on two active objects overlaps when the distance of their
		// world centres is less than the sum of their world radii.
		static void Physics()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			List<Vector3> centres = new List<Vector3>();
			List<float> radii = new List<float>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Collider2D && ((Collider2D)c).enabled) {
							colliders.Add((Collider2D)c);
							centres.Add(g.transform.position);
							radii.Add(((Collider2D)c).Radius * g.transform.lossyScale.x);
						}
			Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					float dx = centres[i].x - centres[j].x, dy = centres[i].y - centres[j].y, r = radii[i] + radii[j];
					if (colliders[i].gameObject != colliders[j].gameObject && dx * dx + dy * dy < r * r) {
						Collider2D a = colliders[i], b = colliders[j];
						if (a.id > b.id) {
							a = colliders[j];
							b = colliders[i];
						}
						now[((long)a.id << 32) | (uint)b.id] = new[] { a, b };
					}
				}
			foreach (KeyValuePair<long, Collider2D[]> pair in touching)
				if (!now.ContainsKey(pair.Key))
					Trigger("OnTriggerExit2D", pair.Value[0], pair.Value[1]);
			foreach (KeyValuePair<long, Collider2D[]> pair in now)
				Trigger(touching.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Value[0], pair.Value[1]);
			touching.Clear();
			foreach (KeyValuePair<long, Collider2D[]> pair in now)
				touching[pair.Key] = pair.Value;
		}

		static void Trigger(string message, Collider2D a, Collider2D b)
		{
			if (!a.gameObject.destroyed)
				foreach (Component c in a.gameObject.components.ToArray())
					if (c is MonoBehaviour)
						Call(c, message, b);
			if (!b.gameObject.destroyed)
				foreach (Component c in b.gameObject.components.ToArray())
					if (c is MonoBehaviour)
						Call(c, message, a);
		}

		// Calls a script's method by name, public or not; an exception is printed and play goes on.
		internal static void Call(Component target, string name, params object[] args)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = m;
			}
			if (m == null || m.GetParameters().Length != args.Length)
				return;
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(target, name, e.InnerException);
			}
		}

		static void Report(Component target, string name, Exception e)
		{
			Console.WriteLine("exception in " + target.GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60; } }
	}

	public enum KeyCode { Escape, Z }

	public static class Input
	{
		// True in the frame after the driver pressed the key.
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }

		// The level is loaded at the end of the frame.
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void LoadLevel(int index) { Engine.levelToLoad = Engine.SceneName(index); }
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }
	}
}
