// Stand-in for the Unity engine (not the real engine): components that only keep state for the host to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		Material mat;
		/// <summary>
		/// Getting material here makes a blank Material only when none is stored and otherwise
		/// hands back the same stored object, whereas Unity duplicates the renderer's shared
		/// material on first access.
		/// </summary>
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth = 1, endWidth = 1;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
			else positions[index] = position;
		}
	}

	public class ParticleSystem : Component
	{
		public float startSpeed = 5, startLifetime = 5;
		public bool enableEmission = true;
		public int emitted;
		public bool isPlaying = true;
		/// <summary>
		/// Emit only adds to a counter and Clear only resets it; no particles are spawned or
		/// simulated, unlike Unity.
		/// </summary>
		public void Emit(int count) { emitted += count; }
		public void Clear() { emitted = 0; }
		public void Stop() { isPlaying = false; }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		/// <summary>
		/// The layer argument is ignored and every call reports the hash of "Base.Idle", whatever
		/// the parameters hold; Unity reports the state the animator is really in.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { nameHash = StringToHash("Base.Idle") }; }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get { return enabled; } }
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float time;
		public bool isPlaying;
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }

		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			if (time < clip.length) return;
			if (loop && clip.length > 0) time %= clip.length;
			else { isPlaying = false; time = 0; }
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static List<KeyValuePair<Vector3, Vector3>> lines = new List<KeyValuePair<Vector3, Vector3>>();
		public static List<Color> colors = new List<Color>();
		public static void DrawLine(Vector3 from, Vector3 to)
		{
			lines.Add(new KeyValuePair<Vector3, Vector3>(from, to));
			colors.Add(color);
		}
	}

	public class Sprite : Object { }

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Canvas : Behaviour
	{
		public string sortingLayerName = "Default";
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public static Camera current { get { return main; } }

		/// <summary>
		/// Treats the camera as orthographic and unrotated, with p.z simply added to the camera's
		/// z, so it agrees with Unity only for an orthographic camera looking along +z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float halfH = orthographicSize, halfW = orthographicSize * Screen.width / Screen.height;
			return new Vector3((p.x - c.x) / halfW / 2f + 0.5f, (p.y - c.y) / halfH / 2f + 0.5f, p.z - c.z);
		}
	}
}
