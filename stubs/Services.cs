// Stand-in for Unity's static services (Time, Input, Application, Resources, Random, PlayerPrefs,
// Debug). The host fills Input each frame and registers the levels and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// time and deltaTime are scaled by timeScale.
	/// </summary>
	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Input {
		public static HashSet<string> down = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetButtonDown (string name) {
			return down.Contains(name);
		}

		public static float GetAxis (string name) {
			return axes.TryGetValue(name, out float value) ? value : 0;
		}
	}

	public static class Application {
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();

		/// <summary>
		/// The level is built at the end of this frame, in place of the loaded one.
		/// </summary>
		public static void LoadLevel (string name) {
			Engine.level = name;
		}
	}

	/// <summary>
	/// The objects that the host registers under their paths, part of no scene.
	/// </summary>
	public static class Resources {
		public static Dictionary<string, Object> items = new Dictionary<string, Object>();

		public static Object Load (string path) {
			return items.TryGetValue(path, out Object item) ? item : null;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range (int min, int max) {
			return random.Next(min, max);
		}

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working folder, one KEY=VALUE a line, so values outlive the program.
	/// </summary>
	public static class PlayerPrefs {
		const string File = "PlayerPrefs.txt";

		static Dictionary<string, string> Read () {
			return System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}

		static void Write (string key, string value) {
			Dictionary<string, string> values = Read();
			values[key] = value;
			System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
		}

		public static bool HasKey (string key) {
			return Read().ContainsKey(key);
		}

		public static int GetInt (string key) {
			return Read().TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : 0;
		}

		public static float GetFloat (string key) {
			return Read().TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : 0;
		}

		public static void SetInt (string key, int value) {
			Write(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat (string key, float value) {
			Write(key, value.ToString("R", CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Rays are drawn only in Unity's editor, so nothing is drawn here.
	/// </summary>
	public static class Debug {
		public static void DrawRay (Vector3 start, Vector3 direction, Color color, float duration) {
		}
	}
}
