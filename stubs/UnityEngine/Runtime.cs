// Stand-in for the Unity engine (not the real engine): time, input, screen, scenes and storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get { return (float)Engine.time; } }
		public static float fixedTime { get { return (float)Engine.fixedTime; } }
		/// <summary>
		/// Every frame here lasts the engine's fixed frame length, unlike Unity, where deltaTime is
		/// the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameLength * timeScale; } }
		public static float fixedDeltaTime { get { return Engine.FrameLength; } }
		public static int frameCount { get { return (int)Engine.frame; } }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Mouse0, Mouse1, Mouse2
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		static KeyCode Button(int b) { return KeyCode.Mouse0 + b; }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return held.Contains(k) && !before.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !held.Contains(k) && before.Contains(k); }
		public static bool GetMouseButtonDown(int b) { return GetKeyDown(Button(b)); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp(Button(b)); }

		internal static bool Changed(bool mouse)
		{
			return held.Concat(before).Any(k => (k >= KeyCode.Mouse0) == mouse && held.Contains(k) != before.Contains(k));
		}
	}

	public class Event
	{
		public static Event current;
		public bool isKey, isMouse;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool showCursor = true, fullScreen;
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static Texture2D texture;
		public static Vector2 hotspot;
		public static void SetCursor(Texture2D tex, Vector2 hot, CursorMode mode) { texture = tex; hotspot = hot; }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.level; } }
		public static string loadedLevelName { get { return Engine.level < 0 ? "" : Engine.scenes[Engine.level]; } }

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.scenes.Count) Debug.LogError("Level " + index + " couldn't be loaded: it is not in the build settings");
			else Engine.pendingLevel = index;
		}
		public static void LoadLevel(string name) { LoadLevel(Engine.scenes.IndexOf(name)); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.scenes.Contains(name); }
		public static void Quit() { Engine.quit = true; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> store = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteAll() { store.Clear(); }
		/// <summary>
		/// Values live only in memory here and Save writes nothing, while Unity keeps them on disk
		/// between runs.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
			// Only text files load here, from a Resources folder beside the program, and other
			// types give null. Unity's Resources.Load returns assets of any type.
			if (file == null || type != typeof(TextAsset)) return null;
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}
		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
			Engine.errors.Add(message.ToString());
		}
	}
}
