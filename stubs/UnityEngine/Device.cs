// Stand-in for Unity's device and OS access (headless engine replacement): Input (mouse/touch, keys,
// location, compass, gyro), Screen, Time, Application and Debug. The host sets the device's state
// through Headless.Device; the app reads it as it would on a phone.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine.Headless
{
	public static class Device
	{
		internal static readonly List<Vector2> fingers = new List<Vector2>();
		internal static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
		internal static bool hasFix;
		internal static float lat, lon;
		internal static float heading;
		internal static Quaternion attitude = Quaternion.identity;
		internal static int naturalWidth = 1080, naturalHeight = 1920;
		internal static string persistentDataPath;

		/// <summary>Fingers down at these screen points (pixels, origin bottom-left) from the next frame on.</summary>
		public static void Touch(params Vector2[] points) { fingers.Clear(); fingers.AddRange(points); }
		public static void Release() { fingers.Clear(); }
		/// <summary>The key is down during the next frame only.</summary>
		public static void PressKey(KeyCode key) { pressedKeys.Add(key); }
		public static void SetLocation(float latitude, float longitude) { hasFix = true; lat = latitude; lon = longitude; }
		public static void ClearLocation() { hasFix = false; }
		public static void SetHeading(float degrees) { heading = degrees; }
		public static void SetAttitude(Quaternion q) { attitude = q; }
		public static void SetScreen(int portraitWidth, int portraitHeight) { naturalWidth = portraitWidth; naturalHeight = portraitHeight; }
		public static void SetDataPath(string path) { persistentDataPath = path; }

		internal static void Reset()
		{
			fingers.Clear();
			pressedKeys.Clear();
			hasFix = false;
			heading = 0;
			attitude = Quaternion.identity;
			naturalWidth = 1080;
			naturalHeight = 1920;
			Input.Reset();
			Screen.orientation = ScreenOrientation.Portrait;
		}
	}
}

namespace UnityEngine
{
	/// <summary>
	/// This KeyCode has only None, Escape and F, so any other key name fails to parse. Unity's enum
	/// lists every key.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27, F = 102 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }

	public struct LocationInfo
	{
		public float latitude { get; internal set; }
		public float longitude { get; internal set; }
	}

	public class LocationService
	{
		bool started;
		public LocationServiceStatus status
		{
			get { return !started ? LocationServiceStatus.Stopped : Device.hasFix ? LocationServiceStatus.Running : LocationServiceStatus.Initializing; }
		}
		public LocationInfo lastData { get { return new LocationInfo { latitude = Device.lat, longitude = Device.lon }; } }
		public void Start() { started = true; }
		public void Stop() { started = false; }
	}

	public class Compass
	{
		public bool enabled { get; set; }
		public float trueHeading { get { return enabled ? Device.heading : 0; } }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get { return enabled ? Device.attitude : Quaternion.identity; } }
	}

	public static class Input
	{
		static bool down, wasDown;
		static Vector3 mouse;
		static readonly List<Vector2> positions = new List<Vector2>();
		static readonly List<Vector2> lastPositions = new List<Vector2>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static LocationService locationService = new LocationService();
		static Compass compassInstance = new Compass();
		static Gyroscope gyroInstance = new Gyroscope();

		/// <summary>Latches the host's device state for the frame, so button edges last one frame.</summary>
		internal static void BeginFrame()
		{
			wasDown = down;
			down = Device.fingers.Count > 0;
			lastPositions.Clear();
			for (int i = 0; i < Device.fingers.Count; i++)
				lastPositions.Add(i < positions.Count ? positions[i] : Device.fingers[i]);
			positions.Clear();
			positions.AddRange(Device.fingers);
			if (down) mouse = positions[0];
			keysDown.Clear();
			keysDown.UnionWith(Device.pressedKeys);
			Device.pressedKeys.Clear();
		}

		internal static void Reset()
		{
			down = wasDown = false;
			mouse = Vector3.zero;
			positions.Clear();
			lastPositions.Clear();
			keysDown.Clear();
			locationService = new LocationService();
			compassInstance = new Compass();
			gyroInstance = new Gyroscope();
		}

		/// <summary>Finger i's screen position this frame and last frame (the Lean Touch stand-in reads these).</summary>
		internal static IReadOnlyList<Vector2> FingerPositions { get { return positions; } }
		internal static IReadOnlyList<Vector2> LastFingerPositions { get { return lastPositions; } }

		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return positions.Count; } }
		public static LocationService location { get { return locationService; } }
		public static Compass compass { get { return compassInstance; } }
		public static Gyroscope gyro { get { return gyroInstance; } }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyDown(string name) { return keysDown.Any(k => k.ToString().ToLowerInvariant() == name); }
		/// <summary>
		/// Only button 0 is ever down here, driven by the first finger. Unity also reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down && !wasDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !down && wasDown; }
	}

	public static class Screen
	{
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		static bool Landscape { get { return orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight; } }
		public static int width { get { return Landscape ? Device.naturalHeight : Device.naturalWidth; } }
		public static int height { get { return Landscape ? Device.naturalWidth : Device.naturalHeight; } }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Time
	{
		public static float time { get { return Engine.time; } }
		/// <summary>
		/// The delta time here is the same fixed FrameTime every frame, whereas Unity's measures
		/// the real length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get { return Device.persistentDataPath ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "torteria-data"); }
		}
		public static int targetFrameRate { get; set; }
		public static void OpenURL(string url) { Engine.Report("url", url); }
		public static void Quit() { Engine.QuitRequested = true; Engine.Report("quit"); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; set; } = true;
		public static void Log(object message) { Engine.Report("log", message + ""); }
		public static void LogWarning(object message) { Engine.Report("warning", message + ""); }
		public static void LogError(object message) { Engine.Report("error", message + ""); }
		/// <summary>
		/// Draws nothing here. Unity draws the line in the editor's scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
