// Stand-in for the Unity engine's services: log, time, input, screen, files, web, sound, sprites,
// particles and camera. Not Unity's code: each prints or keeps what the real engine would show or do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { None, Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public static class Application
	{
		public static bool isMobilePlatform { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// The folder is made beside the program; Unity instead returns a per-user data directory
		/// that depends on the platform.
		/// </summary>
		public static string persistentDataPath { get { return Folder("PersistentData"); } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
		static string Folder(string name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name);
			Directory.CreateDirectory(path);
			return path;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int w, int h, bool full)
		{
			width = w; height = h; fullScreen = full;
			Console.WriteLine("[screen] " + w + "x" + h + (full ? " fullscreen" : " windowed"));
		}
		internal static void Reset() { width = 1280; height = 720; fullScreen = false; }
		static Screen() { Reset(); }
	}

	public static class QualitySettings
	{
		internal static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; Console.WriteLine("[quality] " + index); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// System.Text.Json also fills public properties and skips private fields, whereas Unity's
		/// JsonUtility fills only public and [SerializeField] fields.
		/// </summary>
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	/// <summary>A GET over HTTP that honours the http_proxy setting; yield it in a coroutine to wait.</summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] data;
		string failure;

		public WWW(string url)
		{
			Interlocked.Increment(ref Host.inFlight);
			task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.GetAsync(url))
					{
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e) { failure = e.Message; }
				finally { Interlocked.Decrement(ref Host.inFlight); }
			});
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public override bool keepWaiting { get { return !isDone; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty); }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		float startTime = -1;
		/// <summary>
		/// With no clip this stays true from Play until Stop; Unity's AudioSource does not play
		/// without a clip.
		/// </summary>
		public bool isPlaying { get { return startTime >= 0 && (clip == null || Time.time - startTime < clip.length); } }
		public void Play()
		{
			startTime = Time.time;
			Console.WriteLine("[sound] play " + (clip == null ? "nothing" : clip.name) + " at volume " + volume.ToString("0.##"));
		}
		public void Stop()
		{
			if (startTime >= 0) Console.WriteLine("[sound] stop " + (clip == null ? "nothing" : clip.name));
			startTime = -1;
		}
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName, int layer = -1)
		{
			Console.WriteLine("[animation] " + name + ": " + stateName);
		}
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// The texture, rect and pivot are dropped, so the sprite carries none of the size or
		/// texture data that Unity's keeps.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = "sprite" }; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static Texture2D current { get; private set; }
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode)
		{
			current = texture;
			Console.WriteLine("[cursor] " + (texture == null ? "default" : texture.name));
		}
	}

	/// <summary>Plays on wake for duration seconds, then is no longer alive.</summary>
	public class ParticleSystem : Component
	{
		float duration = 1f, startTime;
		/// <summary>
		/// Alive for a fixed second after Awake, whatever was emitted; Unity's IsAlive depends on
		/// live particles and on whether the system still emits.
		/// </summary>
		public bool IsAlive() { return Time.time - startTime < duration; }
		void Awake() { startTime = Time.time; }
	}

	public class Canvas : Behaviour { }

	public class Camera : Behaviour
	{
		public float aspect = 16f / 9f;
	}
}
