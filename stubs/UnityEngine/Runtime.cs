// Plain stand-in for the Unity engine (namespace UnityEngine), not the real one:
// time, input, prefs, application and screen settings, resources and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds; realtimeSinceStartup += seconds;
			// deltaTime is the step times timeScale with no upper limit here, whereas Unity clamps
			// the scaled step by Time.maximumDeltaTime.
			deltaTime = seconds * timeScale; time += deltaTime; frameCount++;
		}
	}

	// Fed by the host each frame: Host-side setters change the held state, and the Down/Up
	// queries compare it with the state of the frame before.
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>(), frameHeld = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static bool multiTouchEnabled = true;

		internal static void Reset() { held.Clear(); heldBefore.Clear(); frameHeld.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
		internal static void BeginFrame()
		{
			heldBefore.Clear(); heldBefore.UnionWith(frameHeld);
			frameHeld.Clear(); frameHeld.UnionWith(held);
		}

		public static void SetButton(string name, bool down) { if (down) held.Add("button:" + name); else held.Remove("button:" + name); }
		public static void SetKey(string name, bool down) { if (down) held.Add("key:" + name); else held.Remove("key:" + name); }
		public static void SetMouseButton(int button, bool down) { if (down) held.Add("mouse:" + button); else held.Remove("mouse:" + button); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		static bool Down(string id) { return frameHeld.Contains(id) && !heldBefore.Contains(id); }
		static bool Up(string id) { return !frameHeld.Contains(id) && heldBefore.Contains(id); }
		public static bool GetButton(string name) { return frameHeld.Contains("button:" + name); }
		public static bool GetButtonDown(string name) { return Down("button:" + name); }
		public static bool GetButtonUp(string name) { return Up("button:" + name); }
		public static bool GetKeyDown(string name) { return Down("key:" + name); }
		public static bool GetKeyUp(string name) { return Up("key:" + name); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse:" + button); }
		public static bool GetMouseButtonUp(int button) { return Up("mouse:" + button); }
		/// <summary>
		/// An axis never set reads 0 in this stub, while Unity throws an ArgumentException for an
		/// axis not defined in its input settings.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	// Typed keys kept in a file in persistentDataPath, so that a later run finds them.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { values = null; }
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Uri.UnescapeDataString(p[1]), text = Uri.UnescapeDataString(p[2]);
					values[key] = p[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture) : p[0] == "float" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Every setter writes the whole file at once here, while Unity keeps changes in memory
			// until Save or a normal quit.
			Save();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
		static T Get<T>(string key, T fallback) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Application
	{
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.persistentDataPath); return Host.persistentDataPath; } }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate = -1;
		// The level is loaded at the end of the frame.
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		public static void LoadLevel(int index) { Host.RequestLevel(Host.LevelName(index)); }
		public static void Quit() { Host.quitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Screen size is a fixed, writable 1280 by 720 here, unlike Unity, where it reports the
		/// real window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static bool showCursor = true;
	}

	public static class QualitySettings
	{
		public static int GetQualityLevel() { return Host.qualityLevel; }
	}

	public static class RenderSettings
	{
		public static float fogEndDistance = 300;
	}

	public static class Resources
	{
		public static Object Load(string path) { Object asset; return Host.resources.TryGetValue(path, out asset) ? asset : null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
	}
}
