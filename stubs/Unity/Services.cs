// Stand-in for Unity's player services (UnityEngine): not Unity itself. PlayerPrefs is a real
// key-value store kept in a file under persistentDataPath (set by the environment variable
// UNITY_PERSISTENT_DATA_PATH); time, input and the screen come from UnityEngine.StandIn.Engine;
// the device, Android JNI, logging and gizmos are plain no-ops or fixed device values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				// Unity picks this folder per platform. This stub reads
				// UNITY_PERSISTENT_DATA_PATH, falls back to an EscapeGame folder under local
				// application data, and creates the folder on each read.
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EscapeGame");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Recorded in Engine.OpenedURLs; nothing is opened.</summary>
		public static void OpenURL(string url)
		{
			Engine.OpenedURLs.Add(url);
			Engine.Log?.Invoke("OpenURL: " + url);
		}

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false, null); }

		/// <summary>Writes a blank screen-sized PNG under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false).EncodeToPNG());
		}
	}

	/// <summary>Game time: each frame adds Engine.FrameTime.</summary>
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }

		public static float deltaTime { get { return Engine.FrameTime; } }

		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadTime); } }

		/// <summary>
		/// Unity counts real time here, apart from game time; this stub gives the same game time as
		/// Time.time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
	}

	/// <summary>A fixed portrait phone screen.</summary>
	public static class Screen
	{
		public static int width { get { return 720; } }

		public static int height { get { return 1280; } }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }
	}

	/// <summary>Touches and the mouse as Engine.SetTouches and Engine.SetMouse give them for a frame.</summary>
	public static class Input
	{
		public static Touch[] touches { get { return Engine.touches.ToArray(); } }

		public static Touch GetTouch(int index) { return Engine.touches[index]; }

		public static Vector3 mousePosition { get { return Engine.mousePosition; } }

		/// <summary>
		/// Only button 0 can report a press in this stub; Unity also reports the other mouse
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		/// <summary>Reads the store back from its file.</summary>
		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
			foreach (var kv in stored)
				values[kv.Key] = kv.Value[0] == "int" ? int.Parse(kv.Value[1]) : kv.Value[0] == "float" ? float.Parse(kv.Value[1], System.Globalization.CultureInfo.InvariantCulture) : (object)kv.Value[1];
		}

		/// <summary>
		/// Only this call writes the file, and only once some key was read or set; Unity also
		/// writes PlayerPrefs on quit.
		/// </summary>
		public static void Save()
		{
			if (values == null) return;
			var stored = values.ToDictionary(kv => kv.Key, kv => new[]
			{
				kv.Value is int ? "int" : kv.Value is float ? "float" : "string",
				kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString(),
			});
			File.WriteAllText(FilePath, JsonSerializer.Serialize(stored));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void DeleteAll() { Values.Clear(); }

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }

		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }

		public static string GetString(string key) { return GetString(key, ""); }
	}

	/// <summary>Log lines go to Engine.Log.</summary>
	public static class Debug
	{
		/// <summary>
		/// Fixed true here; in Unity this is false in a player that is not a development build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Engine.Log?.Invoke(message?.ToString()); }

		public static void LogWarning(object message) { Engine.Log?.Invoke("Warning: " + message); }

		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }

		public static void LogError(object message) { Engine.Log?.Invoke("Error: " + message); }

		public static void LogException(Exception exception) { Engine.Log?.Invoke("Exception: " + exception); }
	}

	public enum AndroidActivityIndicatorStyle
	{
		DontShow = -1,
		Large = 0,
		InversedLarge = 1,
		Small = 2,
		InversedSmall = 3,
	}

	/// <summary>The device's activity indicator: nothing is shown.</summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Draws nothing and leaves dest as it was, whereas Unity renders source into dest through
		/// mat.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public class GUIUtility
	{
		/// <summary>Non-public, as in Unity, where ClipBoardHelper reaches it by reflection.</summary>
		static string systemCopyBuffer { get; set; } = "";
	}

	public delegate void AndroidJavaRunnable();

	public class AndroidJavaException : Exception
	{
	}

	/// <summary>Android JNI: no Java runs; calls do nothing and answer zero, or a blank Java object.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args) { return Blank<T>(); }

		public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(); }

		public T Get<T>(string fieldName) { return Blank<T>(); }

		public T GetStatic<T>(string fieldName) { return Blank<T>(); }

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	#region attributes
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		/// <summary>
		/// min and max are dropped here; Unity's RangeAttribute keeps them in its min and max
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max)
		{
		}
	}

	public sealed class MultilineAttribute : PropertyAttribute
	{
	}

	public sealed class TextAreaAttribute : PropertyAttribute
	{
		public TextAreaAttribute(int minLines, int maxLines)
		{
		}
	}
	#endregion
}
