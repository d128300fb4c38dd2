// Stand-in for the Unity 4 engine's value types and services (UnityEngine): vectors, time, random
// numbers, saved preferences, input, screen, application, resources, log and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01 (t);
		}

		public override string ToString ()
		{
			// Shows two decimals here, while Unity's Vector3.ToString shows one.
			return "(" + x.ToString ("0.00") + ", " + y.ToString ("0.00") + ", " + z.ToString ("0.00") + ")";
		}
	}

	/// <summary>
	/// Keeps the Euler angles it was made from; nothing turns by it.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3 (x, y, z) };
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin (float f) { return (float)Math.Sin (f); }

		public static float Clamp01 (float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }

		/// <summary>
		/// Always one sixtieth of a second in this stub, whereas Unity gives the real time the last
		/// frame took.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		public static int seed { set { generator = new System.Random (value); } }

		/// <summary>
		/// The upper bound is excluded.
		/// </summary>
		public static int Range (int min, int max)
		{
			return min < max ? generator.Next (min, max) : min;
		}
	}

	/// <summary>
	/// Saved preferences, in memory; the host may load and save them.
	/// </summary>
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> entries = new SortedDictionary<string, object> (StringComparer.Ordinal);

		public static int GetInt (string key)
		{
			object value;
			return entries.TryGetValue (key, out value) && value is int ? (int)value : 0;
		}

		public static void SetInt (string key, int value) { entries [key] = value; }

		public static string GetString (string key)
		{
			object value;
			return entries.TryGetValue (key, out value) && value is string ? (string)value : "";
		}

		public static void SetString (string key, string value) { entries [key] = value; }

		public static bool HasKey (string key) { return entries.ContainsKey (key); }

		public static void DeleteKey (string key) { entries.Remove (key); }

		public static void DeleteAll () { entries.Clear (); }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Ended,
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	/// <summary>
	/// Set by the host each frame.
	/// </summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) { return touches [index]; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 in this stub, while Unity reports the device's actual screen size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Application
	{
		/// <summary>
		/// Where CaptureScreenshot writes: the app's data folder, set by the host.
		/// </summary>
		public static string persistentDataPath = ".";

		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel (string name) { Engine.load (name); }

		/// <summary>
		/// Only prints the address here, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("open url: " + url); }

		/// <summary>
		/// Writes a blank 1x1 PNG in place of the screen.
		/// </summary>
		public static void CaptureScreenshot (string filename)
		{
			string path = Path.Combine (persistentDataPath, filename);
			Directory.CreateDirectory (persistentDataPath);
			File.WriteAllBytes (path, Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
			Console.WriteLine ("screenshot: " + path);
		}
	}

	/// <summary>
	/// The prefabs, registered by the host by path.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

		public static void add (string path, GameObject prefab)
		{
			Engine.take_out (prefab);
			prefabs [path] = prefab;
		}

		public static Object Load (string path)
		{
			GameObject prefab;
			prefabs.TryGetValue (path, out prefab);
			return prefab;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	/// <summary>
	/// Reaches, by reflection, the C# stand-in of the Java class of that name.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly object instance;
		readonly Type type;

		internal AndroidJavaObject (object instance, Type type)
		{
			this.instance = instance;
			this.type = type;
		}

		public T GetStatic<T> (string fieldName)
		{
			object value = type.GetField (fieldName).GetValue (null);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject (value, value.GetType ()) : (T)value;
		}

		public void Call (string methodName, params object[] args) { invoke (methodName, args); }

		public T Call<T> (string methodName, params object[] args) { return (T)invoke (methodName, args); }

		object invoke (string methodName, object[] args)
		{
			return type.GetMethods ().First (m => m.Name == methodName && m.GetParameters ().Length == args.Length).Invoke (instance, args);
		}

		/// <summary>
		/// Does nothing in this stub, while in Unity disposing releases the reference to the Java
		/// object.
		/// </summary>
		public void Dispose ()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (null, Type.GetType (className, true))
		{
		}
	}
}
