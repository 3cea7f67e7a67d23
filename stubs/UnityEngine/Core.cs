// Stand-in for the Unity engine: time, log, input, application, device, player prefs, yield
// instructions, camera, animator, GUI buttons, geometry, sprites, textures and audio volume.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static bool multiTouchEnabled = true;
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
	}

	public static class Application
	{
		public static string version = "1.0";
		public static string identifier = "com.example.levelgame";
		public static string unityVersion = "stand-in";
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class SystemInfo
	{
		public static readonly string deviceModel = "PC";
		public static readonly string deviceName = Environment.MachineName;
		public static readonly string operatingSystem = RuntimeInformation.OSDescription;
		public static readonly int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
		public static readonly int processorCount = Environment.ProcessorCount;
		public static readonly string processorType = RuntimeInformation.ProcessArchitecture.ToString();
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	// Kept as text in a file under persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		static readonly object _lock = new object();
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload() { lock (_lock) values = null; }

		// Read from the file on first use after a reload; call under the lock.
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null) values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		static string Get(string key)
		{
			lock (_lock)
			{
				string value;
				return Values.TryGetValue(key, out value) ? value : null;
			}
		}

		static void Set(string key, string value)
		{
			lock (_lock)
			{
				Values[key] = value;
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return int.TryParse(Get(key), out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float value;
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public class YieldInstruction
	{
		internal virtual bool Ready { get { return true; } }
	}

	// Waits in scaled time, so a time scale near zero holds it.
	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly double until;
		public WaitForSeconds(float seconds) { until = EngineHost.time + seconds; }
		internal override bool Ready { get { return EngineHost.time >= until; } }
	}

	public class AsyncOperation : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal int readyFrame;
		internal bool done;
		internal override bool Ready { get { return done; } }
	}

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Matrix4x4 projectionMatrix;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = 2f / (right - left);
			m.m11 = 2f / (top - bottom);
			m.m22 = -2f / (zFar - zNear);
			m.m03 = -(right + left) / (right - left);
			m.m13 = -(top + bottom) / (top - bottom);
			m.m23 = -(zFar + zNear) / (zFar - zNear);
			m.m33 = 1f;
			return m;
		}
	}

	public class RuntimeAnimatorController : Object { }

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public AnimatorUpdateMode updateMode;
	}

	public static class GUI
	{
		// True when a click that the host queued for this frame falls inside the button.
		public static bool Button(Rect position, string text)
		{
			EngineHost.GuiButtons.Add(text + " " + position);
			int index = EngineHost.clicks.FindIndex(position.Contains);
			if (index < 0) return false;
			EngineHost.clicks.RemoveAt(index);
			return true;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		public override string ToString() { return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")"; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	// Keeps the PNG bytes as they are; the size comes from the PNG header, nothing is decoded.
	public class Texture2D : Object
	{
		byte[] png;
		public int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			png = data;
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}

		public byte[] EncodeToPNG() { return png; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
