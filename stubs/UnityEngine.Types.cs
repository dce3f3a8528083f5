// Stand-in for the Unity engine's value types, services and built-in components (UnityEngine),
// which no registry serves: only the members that the game's scripts call. Renderers, audio and
// particles keep their state and do no rendering or sound.
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f);
		public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;
		public static Color LerpUnclamped(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
	}

	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color();
			// Only the seven-character #RRGGBB form is parsed here. Unity also accepts #RGB,
			// #RRGGBBAA, #RGBA and colour names such as red.
			if (htmlString == null || htmlString.Length != 7 || htmlString[0] != '#'
				|| !int.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb)) return false;
			color = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
			return true;
		}
	}

	public static class Mathf
	{
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) { generator = new System.Random(seed); }
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	/// <summary>The player's saved settings, kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0f;
		public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspectorAttribute : Attribute { }

	public static class Resources
	{
		/// <summary>A texture read from Resources/&lt;path&gt;.pgm beside the program (plain P2 or binary P5), or null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".pgm");
			return File.Exists(file) ? Texture2D.ReadPgm(File.ReadAllBytes(file)) : null;
		}
	}

	public class Texture2D : Object
	{
		public int width, height;
		float[] gray;

		// Rows are stored from the top, as the file holds them; GetPixel counts y from the bottom.
		public Color GetPixel(int x, int y)
		{
			float v = gray[(height - 1 - Math.Clamp(y, 0, height - 1)) * width + Math.Clamp(x, 0, width - 1)];
			return new Color(v, v, v);
		}

		internal static Texture2D ReadPgm(byte[] data)
		{
			int at = 0;
			Func<string> token = () =>
			{
				while (char.IsWhiteSpace((char)data[at]) || data[at] == '#')
				{
					bool comment = data[at] == '#';
					at++;
					while (comment && data[at - 1] != '\n') at++;
				}
				int start = at;
				while (at < data.Length && !char.IsWhiteSpace((char)data[at])) at++;
				return System.Text.Encoding.ASCII.GetString(data, start, at - start);
			};
			string magic = token();
			var t = new Texture2D { width = int.Parse(token()), height = int.Parse(token()) };
			float max = float.Parse(token(), CultureInfo.InvariantCulture);
			t.gray = new float[t.width * t.height];
			at++;
			for (int i = 0; i < t.gray.Length; i++)
				t.gray[i] = (magic == "P5" ? data[at + i] : int.Parse(token())) / max;
			return t;
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	/// <summary>Remembers the parameters and triggers it is given; it plays nothing.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, bool> values = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => values[name] = value;
		/// <summary>
		/// The trigger stays true until SetBool clears it, whereas Unity resets a trigger once a
		/// transition consumes it.
		/// </summary>
		public void SetTrigger(string name) => values[name] = true;
		public bool GetBool(string name) => values.TryGetValue(name, out bool v) && v;
		public override string ToString() => string.Join(", ", values.Where(v => v.Value).Select(v => v.Key));
		internal override void Cloned(Func<object, object> mapped) { values = new Dictionary<string, bool>(); }
	}

	public class Camera : Behaviour
	{
		public float aspect = 9f / 16f;
		public float orthographicSize = 5f;
		/// <summary>
		/// Picks the first enabled camera in scene order and ignores tags, unlike Unity, which
		/// returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.SceneObjects().Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => !(c is null) && c.enabled);
	}

	public class Mesh : Object
	{
		public Color[] colors = new Color[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
	}

	/// <summary>Its particles live for duration seconds on the engine clock from when it is made.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		float born = Time.time;
		public bool IsAlive() => Time.time < born + duration;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		bool paused;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true here until Stop or Pause, whatever the clip's length. In Unity it
		/// turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = paused = false; }
		public void Pause() { paused = isPlaying; isPlaying = false; }
		public void UnPause() { isPlaying |= paused; paused = false; }
	}
}
