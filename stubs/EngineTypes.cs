// Stand-in for Unity's value types, input, time, application, prefs, resources, audio, camera and 2D colliders (UnityEngine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double h = angle * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin(h) / axis.magnitude;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}
		/// <summary>Rotates about z, then x, then y, as Unity does.</summary>
		public static Quaternion Euler(Vector3 e)
		{
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public Vector3 eulerAngles
		{
			get
			{
				double ex = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
				double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
			set { this = Euler(value); }
		}
		static float Degrees(double radians) { return (float)((radians * Mathf.Rad2Deg + 360) % 360); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color operator +(Color p, Color q) { return new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a); }
		public static Color operator -(Color p, Color q) { return new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a); }
		public static Color operator *(Color p, float d) { return new Color(p.r * d, p.g * d, p.b * d, p.a * d); }
		public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Clamp(float v, float min, float max) { return Math.Clamp(v, min, max); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable 640 by 1136 here; Unity's Screen.width and Screen.height report the real
		/// display and cannot be assigned.
		/// </summary>
		public static int width = 640, height = 1136;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		/// <summary>Set by the host; down for one frame.</summary>
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum SystemLanguage { English, Korean }

	public static class Application
	{
		public static bool quitRequested;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "rhythm-game");
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>
		/// Always true here; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage
		{
			// Read from the LANG variable here, Korean only when it starts with ko; Unity asks the
			// operating system.
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English; }
		}
		/// <summary>
		/// Only prints the URL; Unity's OpenURL opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Only sets quitRequested; Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { quitRequested = true; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> data;
		static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, string> Data()
		{
			if (data == null)
				data = File.Exists(file) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
			return data;
		}
		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(data));
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Data().TryGetValue(key, out value) ? value : defaultValue;
		}
		/// <summary>
		/// Every SetString and DeleteKey rewrites prefs.json at once; Unity keeps changes in memory
		/// until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Data()[key] = value;
			Save();
		}
		public static void DeleteKey(string key)
		{
			Data().Remove(key);
			Save();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		/// <summary>
		/// Always Loaded here; Unity reports the clip's real load state.
		/// </summary>
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }

		/// <summary>Host-only: a clip from WAV bytes; its length from the header's byte rate and data size.</summary>
		public static AudioClip FromWav(string name, byte[] wav)
		{
			int byteRate = BitConverter.ToInt32(wav, 28);
			int i = 12;
			while (Encoding.ASCII.GetString(wav, i, 4) != "data")
				i += 8 + BitConverter.ToInt32(wav, i + 4);
			return new AudioClip { name = name, length = BitConverter.ToInt32(wav, i + 4) / (float)byteRate };
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// Files are looked up beside the program under Resources: clips only as .wav, text
			// only as .txt or .json, else null; Unity reads built assets and takes more text and
			// audio formats.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
				return AudioClip.FromWav(Path.GetFileName(path), File.ReadAllBytes(file + ".wav")) as T;
			foreach (string ext in new[] { ".txt", ".json" })
				if (typeof(T) == typeof(TextAsset) && File.Exists(file + ext))
					return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) } as T;
			return null;
		}
	}

	public class AudioSource : Behaviour
	{
		bool paused;
		public AudioClip clip;
		public float time;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			paused = false;
		}
		public void Stop()
		{
			isPlaying = paused = false;
			time = 0;
		}
		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}
		public void UnPause()
		{
			isPlaying = paused;
			paused = false;
		}
		/// <summary>
		/// Nothing is heard here: time moves only when the host calls this, and reaching the clip's
		/// length stops the source and sets time back to 0.
		/// </summary>
		internal void Advance(float dt)
		{
			if (!isPlaying)
				return;
			time += dt;
			if (time >= clip.length)
				Stop();
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Assumes an unrotated orthographic camera; Unity's ScreenToWorldPoint applies the
			// camera's whole projection.
			float aspect = Screen.width / (float)Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal abstract float worldRadius { get; }
		internal Vector3 center { get { Vector3 c = transform.TransformPoint(offset); c.z = 0; return c; } }

		public bool OverlapPoint(Vector2 point) { return Vector3.Distance(center, point) <= worldRadius; }
		internal bool Overlaps(Collider2D other) { return Vector3.Distance(center, other.center) < worldRadius + other.worldRadius; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}
	}
}
