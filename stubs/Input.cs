// A plain stand-in of UnityEngine's Input (touches, keys, mouse set by the driver for the next frame) and PlayerPrefs (kept in Engine.PrefsFile) for running the scripts without Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId, tapCount;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		static Touch[] nextTouches = new Touch[0], cur = new Touch[0];
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static bool[] nextMouse = new bool[3], mouse = new bool[3];
		static Vector3 nextPos;

		public static void SetTouches(params Touch[] touches) => nextTouches = touches;
		public static void PressKey(KeyCode key) => nextKeys.Add(key);
		public static void SetMouse(Vector3 pos, bool down, bool held, bool up) { nextPos = pos; nextMouse = new[] { down, held, up }; }

		internal static void Begin()
		{
			cur = nextTouches; keys = nextKeys; mouse = nextMouse; mousePosition = nextPos;
			nextTouches = new Touch[0]; nextKeys = new HashSet<KeyCode>(); nextMouse = new bool[3];
		}
		internal static void End() { cur = new Touch[0]; keys = new HashSet<KeyCode>(); mouse = new bool[3]; }
		internal static void Clear() { Begin(); End(); mousePosition = nextPos = Vector3.zero; }

		public static int touchCount => cur.Length;
		public static Touch[] touches => cur;
		public static Touch GetTouch(int i) => cur[i];
		public static bool GetKeyDown(KeyCode k) => keys.Contains(k);
		/// <summary>
		/// Same test as GetKeyDown, so a key reads as held only on the frame it was pressed;
		/// Unity's GetKey stays true for as long as the key is down.
		/// </summary>
		public static bool GetKey(KeyCode k) => keys.Contains(k);
		/// <summary>
		/// Always false here; Unity gives true on the frame a key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode k) => false;
		/// <summary>
		/// Only button 0 is tracked, in all three mouse checks; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int b) => b == 0 && mouse[0];
		public static bool GetMouseButton(int b) => b == 0 && mouse[1];
		public static bool GetMouseButtonUp(int b) => b == 0 && mouse[2];
		public static Vector3 mousePosition { get; private set; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> d;
		static readonly CultureInfo CI = CultureInfo.InvariantCulture;
		static Dictionary<string, object> D => d ??= Load();
		internal static void Reload() => d = null;

		static Dictionary<string, object> Load()
		{
			var r = new Dictionary<string, object>();
			if (Engine.PrefsFile != null && File.Exists(Engine.PrefsFile))
				foreach (var l in File.ReadAllLines(Engine.PrefsFile))
				{
					var p = l.Split('\t', 3);
					if (p.Length < 3) continue;
					string k = Regex.Unescape(p[1]), v = Regex.Unescape(p[2]);
					r[k] = p[0] == "i" ? int.Parse(v, CI) : p[0] == "f" ? float.Parse(v, CI) : v;
				}
			return r;
		}

		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		public static void Save()
		{
			if (Engine.PrefsFile == null || d == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsFile)));
			File.WriteAllLines(Engine.PrefsFile, d.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Esc(kv.Key) + "\t" + Esc(Convert.ToString(kv.Value, CI))));
		}
		/// <summary>
		/// Writes the file on every change; Unity writes PlayerPrefs to disk on Save or at quit.
		/// </summary>
		static void Set(string k, object v) { if (D.TryGetValue(k, out var o) && o.Equals(v)) return; D[k] = v; Save(); }

		public static void SetInt(string key, int v) => Set(key, v);
		public static void SetFloat(string key, float v) => Set(key, v);
		public static void SetString(string key, string v) => Set(key, v ?? "");
		public static int GetInt(string key, int def = 0) => D.TryGetValue(key, out var v) && v is int i ? i : def;
		public static float GetFloat(string key, float def = 0) => D.TryGetValue(key, out var v) && v is float f ? f : def;
		public static string GetString(string key, string def = "") => D.TryGetValue(key, out var v) && v is string s ? s : def;
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
		public static void DeleteAll() { d = new Dictionary<string, object>(); Save(); }
	}
}
