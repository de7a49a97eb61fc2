// Stand-in for the Unity engine (not the real engine): the frame loop, and the small driver the host (example, tests) uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances game time by exactly this amount, scaled by timeScale, whereas
		/// Unity's frame lengths vary.
		/// </summary>
		public const float FrameLength = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static List<string> scenes = new List<string>();
		internal static int level = -1, pendingLevel = -1;
		internal static double time, fixedTime;
		internal static long frame;
		internal static bool building, quit;
		static Action<string> builder;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Script exceptions and engine errors, as Unity's console would show them.</summary>
		public static readonly List<string> errors = new List<string>();
		public static bool QuitRequested { get { return quit; } }

		/// <summary>Resets everything, sets the build's scene list and the scene builder, and loads the first scene (or the one named).</summary>
		public static void Start(IList<string> sceneList, Action<string> sceneBuilder, string first = null)
		{
			Reset();
			scenes = sceneList.ToList();
			builder = sceneBuilder;
			LoadNow(first == null ? 0 : scenes.IndexOf(first));
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			destroys.Clear();
			scenes = new List<string>();
			level = pendingLevel = -1;
			time = fixedTime = 0;
			frame = 0;
			quit = false;
			errors.Clear();
			Input.held.Clear();
			Input.before.Clear();
			Input.mousePosition = Vector3.zero;
			// Saved PlayerPrefs are wiped on every reset, so each run starts with no progress;
			// Unity keeps them between sessions.
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			Screen.showCursor = true;
			Screen.fullScreen = false;
			AudioListener.volume = 1;
			Physics2D.contacts.Clear();
			Gizmos.lines.Clear();
			Gizmos.colors.Clear();
			Random.seed = 0;
		}

		/// <summary>A GameObject kept out of the scene: never found, started or updated, only instantiated.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !quit; i++) Frame();
		}

		public static void Run(float seconds) { Step((int)Math.Round(seconds / FrameLength)); }

		public static void Hold(KeyCode key, bool down)
		{
			if (down) Input.held.Add(key); else Input.held.Remove(key);
		}

		public static void Mouse(int button, bool down) { Hold(KeyCode.Mouse0 + button, down); }

		/// <summary>Puts the pointer over a world position, as seen by the main camera.</summary>
		public static void Point(Vector3 world)
		{
			Camera cam = Camera.main;
			float unit = cam.orthographicSize * 2f / Screen.height;
			Vector3 c = cam.transform.position;
			Input.mousePosition = new Vector3((world.x - c.x) / unit + Screen.width / 2f, (world.y - c.y) / unit + Screen.height / 2f, 0);
		}

		/// <summary>A button pressed in one frame and released in the next.</summary>
		public static void Click(int button = 0) { Tap(KeyCode.Mouse0 + button); }

		public static void Tap(KeyCode key)
		{
			Hold(key, true);
			Step();
			Hold(key, false);
			Step();
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }

		internal static IEnumerable<Collider2D> Colliders()
		{
			return SceneObjects().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
		}

		static void Frame()
		{
			Event.current = new Event { isKey = Input.Changed(false), isMouse = Input.Changed(true) };
			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> pending = Behaviours().Where(mb => mb.awoken && !mb.started && Runs(mb)).ToList();
				if (pending.Count == 0) break;
				foreach (MonoBehaviour mb in pending)
					if (!mb.started && Runs(mb)) { mb.started = true; Send(mb, "Start"); }
			}
			// FixedUpdate and the 2D physics step run once per unpaused frame here, whereas Unity
			// runs FixedUpdate zero or more times a frame to keep its fixed timestep.
			if (Time.timeScale > 0)
			{
				fixedTime += FrameLength;
				Each("FixedUpdate");
				Physics2D.Step();
			}
			Each("Update");
			foreach (MonoBehaviour mb in Behaviours())
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!mb.destroyed && mb.gameObject.activeInHierarchy && c.yieldedFrame < frame && time >= c.resumeAt - 1e-6)
						Advance(mb, c);
			Each("OnGUI");
			Gizmos.lines.Clear();
			Gizmos.colors.Clear();
			Each("OnDrawGizmos");
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
				if (time >= d.Value - 1e-6) { destroys.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel >= 0) LoadNow(pendingLevel);
			foreach (AudioSource a in SceneObjects().SelectMany(g => g.components.OfType<AudioSource>())) a.Advance(FrameLength);
			time += FrameLength * Time.timeScale;
			frame++;
			Input.before = new HashSet<KeyCode>(Input.held);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Runs(mb)) Send(mb, message);
		}

		static void LoadNow(int index)
		{
			pendingLevel = -1;
			foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.kept)) DestroyNow(g);
			destroys.RemoveAll(d => !d.Key);
			Physics2D.contacts.Clear();
			level = index;
			building = true;
			try { builder?.Invoke(scenes[index]); }
			finally { building = false; }
			foreach (MonoBehaviour mb in Behaviours()) Awaken(mb);
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Component c && !(c is Transform))
				c.gameObject.components.Remove(c);
			if (o is MonoBehaviour mb) mb.coroutines.Clear();
			o.destroyed = true;
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (building || mb.awoken || !mb.gameObject.inScene || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
			return messages[(type, name)] = found;
		}

		internal static void Send(MonoBehaviour mb, string message, object arg = null)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		/// <summary>Runs a coroutine up to its next yield and notes when it may resume.</summary>
		internal static void Advance(MonoBehaviour mb, Coroutine c)
		{
			bool more = false;
			if (!c.stopped)
			{
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Report(e); }
			}
			if (!more || c.stopped) { mb.coroutines.Remove(c); return; }
			c.yieldedFrame = frame;
			// Any yield other than WaitForSeconds, such as a nested coroutine or
			// WaitForFixedUpdate, resumes on the next frame here, whereas Unity waits for the
			// coroutine to finish or for the fixed step.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : time;
		}

		static void Report(Exception e)
		{
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
			errors.Add(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}
	}
}
