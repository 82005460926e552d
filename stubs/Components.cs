// A plain stand-in of UnityEngine's built-in components and assets (BoxCollider2D, AudioSource, Animation, Canvas, Material, Sprite, TextAsset, AudioClip) and the Social sign-in API for running the scripts without Unity.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[field: SerializeField] public bool isTrigger { get; set; }
		[field: SerializeField] public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		[field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
	}

	public class AudioSource : Behaviour
	{
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public bool mute { get; set; }
		[field: SerializeField] public bool loop { get; set; }
		[field: SerializeField] public bool playOnAwake { get; set; } = true;
		[field: SerializeField] public float volume { get; set; } = 1;
		bool playing, on;
		double start;
		/// <summary>
		/// Play produces no sound and only records the start time. isPlaying turns false once the
		/// clip's length has passed, unless loop is set.
		/// </summary>
		public void Play() { playing = clip; start = Engine.now; }
		public void Stop() => playing = false;
		public bool isPlaying => playing && (loop || clip is null || clip.length <= 0 || Engine.now - start < clip.length);
		internal override void Sync()
		{
			if (Engine.building > 0) return;
			bool o = enabled && gameObject.activeInHierarchy;
			if (o && !on && playOnAwake) Play();
			if (!o) playing = false;
			on = o;
		}
	}

	public class Animation : Behaviour
	{
		bool playing;
		/// <summary>
		/// Play only sets a flag and returns true even with no clip, unlike Unity, which returns
		/// false when there is nothing to play.
		/// </summary>
		public bool Play() => playing = true;
		public bool Play(string name) => playing = true;
		public void Stop() => playing = false;
		public bool isPlaying => playing;
	}

	public class Canvas : Behaviour { }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(string name) => this.name = name;
		public Material(Material m) { name = m.name; floats = new Dictionary<string, float>(m.floats); }
		public void SetFloat(string n, float v) => floats[n] = v;
		public float GetFloat(string n) => floats.TryGetValue(n, out var v) ? v : 0;
	}

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) => this.text = text;
		public string text { get; }
		public override string ToString() => text;
	}

	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();
		static void Say(string m) => Console.WriteLine("Social." + m + ": not signed in");
		/// <summary>
		/// These only print a line instead of showing any UI, and every report and sign-in callback
		/// receives false.
		/// </summary>
		public static void ShowLeaderboardUI() => Say("ShowLeaderboardUI");
		public static void ShowAchievementsUI() => Say("ShowAchievementsUI");
		public static void ReportScore(long score, string board, Action<bool> callback) { Say("ReportScore " + board + " " + score); callback?.Invoke(false); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Say("ReportProgress " + id + " " + progress); callback?.Invoke(false); }

		class LocalUser : ILocalUser
		{
			public string userName => "";
			public string id => "";
			public bool underage => false;
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) { Say("Authenticate"); callback?.Invoke(false); }
			public void Authenticate(Action<bool, string> callback) { Say("Authenticate"); callback?.Invoke(false, "not signed in"); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
		bool underage { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
	}
}
