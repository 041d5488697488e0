// Stand-in for the engine's static services: Time, Input, KeyCode, PlayerPrefs (kept in a text
// file in the working directory), Physics2D, Application, Debug and Social.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static bool buttonDown;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		/// <summary>
		/// Always the zero vector here, unlike Unity, which gives the pointer position.
		/// </summary>
		public static Vector3 mousePosition => new Vector3();
		/// <summary>The project's input setting maps a tap to "LeftMouseClick".</summary>
		public static bool GetButtonDown(string buttonName) => buttonDown && buttonName == "LeftMouseClick";
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
		public static int GetInt(string key) => int.TryParse(GetString(key), out int v) ? v : 0;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void SetString(string key, string value) {
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
	}

	public static class Application {
		/// <summary>
		/// Only sets Engine.HasQuit, unlike Unity, which closes the player.
		/// </summary>
		public static void Quit() => Engine.HasQuit = true;
		public static void OpenURL(string url) => System.Console.WriteLine("[open url] " + url);
	}

	public static class Debug {
		public static void Log(object message) => System.Console.WriteLine(message);
	}

	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active.localUser;
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
	}

	public interface ILocalUser {
		bool authenticated { get; }
	}
}
