// Plain stand-in of Unity's services and small components (Debug, PlayerPrefs, Time, Application,
// Screen, SystemInfo, Input with touches and the gyroscope, Camera, Physics, Sprite, Texture2D,
// AudioSource, Animator, Animation, GUIText, Canvas, yield instructions, LocationInfo): only what
// the game's scripts use. The host sets the input and the device through Standin.Host / Standin.Device.
using System.Collections.Generic;
using System.IO;
using Standin;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.Write(LogType.Log, message); }
		public static void LogWarning(object message) { Host.Write(LogType.Warning, message); }
		public static void LogError(object message) { Host.Write(LogType.Error, message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Does nothing, and the values live only in the static dictionary of this process, unlike
		/// Unity, which writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string version { get { return Device.AppVersion; } }
		public static string streamingAssetsPath { get { return Path.Combine(Path.GetTempPath(), "standin", "StreamingAssets"); } }
		public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "standin", "persistent"); } }
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Device.UniqueIdentifier; } }
		public static string deviceModel { get { return Device.Model; } }
		public static string operatingSystem { get { return Device.OperatingSystem; } }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host set for the current frame; cleared after it.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static bool mouseDown;
		public static Vector3 mousePosition { get; internal set; }
		public static Gyroscope gyro { get; internal set; } = new Gyroscope();
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Same as GetKeyDown: true only in a frame where the host set the key, unlike Unity, where
		/// GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		internal static void NextFrame() { keysDown.Clear(); touches.Clear(); mouseDown = false; }
		internal static void Reset() { NextFrame(); mousePosition = Vector3.zero; gyro = new Gyroscope(); }
	}

	/// <summary>Its values are the ones the host set.</summary>
	public class Gyroscope
	{
		public Quaternion attitude { get; set; } = Quaternion.identity;
		public bool enabled { get; set; }
		public Vector3 gravity { get; set; }
		public Vector3 rotationRate { get; set; }
		public Vector3 rotationRateUnbiased { get; set; }
		public Vector3 userAcceleration { get; set; }
		public float updateInterval { get; set; }
	}

	public struct LocationInfo
	{
		public float latitude { get { return 0f; } }
		public float longitude { get { return 0f; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public class Collider : Component { }

	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}

	/// <summary>No colliders exist here, so nothing is ever hit.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The ray starts at the screen point itself and always points along +z, unlike Unity,
		/// which casts it through the camera's projection.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, new Vector3(0, 0, 1)); }
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>A PNG's size from its IHDR chunk; null for anything that is not a PNG.</summary>
		internal static Texture2D FromPng(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
			int Read(int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }
			return new Texture2D(Read(16), Read(20));
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>As Unity, no sprite for a rect outside the texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
			{
				Debug.LogError("Could not create sprite (" + rect.x + "," + rect.y + "," + rect.width + "," + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
				return null;
			}
			return new Sprite { texture = texture, rect = rect, name = "Sprite" };
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, unlike Unity, where it turns false once the
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour { }

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction { }
}
