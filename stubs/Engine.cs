// A plain stand-in of UnityEngine's player loop (the Engine driver), Time, scenes, Application, Debug and Screen for running the scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each Step advances time by this fixed 0.02 seconds, not by real elapsed time as Unity
		/// frames do.
		/// </summary>
		public static float FrameTime = 0.02f;
		public static string PrefsFile;
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested;

		internal class Inv { internal MonoBehaviour b; internal string m; internal double at; internal bool off; }
		internal static double now;
		internal static int frame, building, loadRequest = -1;
		internal static Scene scene = new Scene { buildIndex = -1 };
		internal static AsyncOperation loading;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> ops = new List<AsyncOperation>();
		static List<(string name, Action build)> scenes = new List<(string, Action)>();
		static HashSet<(int, int)> pairs = new HashSet<(int, int)>();

		public static void AddScene(string name, Action build) => scenes.Add((name, build));
		public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

		public static void Run(float seconds)
		{
			double end = now + seconds - 1e-6;
			while (now < end) Step();
		}

		public static void Step()
		{
			frame++;
			now += (double)(decimal)FrameTime;
			Input.Begin();
			for (bool again = true; again;)
			{
				again = false;
				foreach (var b in behaviours.ToArray())
					if (!b.started && b.live) { b.started = again = true; Send(b, "Start"); }
			}
			Each("FixedUpdate");
			Physics();
			Each("Update");
			var due = invokes.Where(i => i.at <= now + 1e-6).OrderBy(i => i.at).ToList();
			invokes.RemoveAll(due.Contains);
			foreach (var i in due) if (!i.off && i.b) Send(i.b, i.m);
			foreach (var a in ops.ToArray())
			{
				a.progress = (float)Math.Min(1, (now - a.start) / 0.5);
				if (!a.allowSceneActivation) a.progress = Math.Min(a.progress, 0.9f);
				else if (a.progress >= 1) { ops.Remove(a); loadRequest = a.scene; loading = a; }
			}
			foreach (var c in coroutines.ToArray())
				if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
				else if (!c.done && c.Ready) c.Next();
			coroutines.RemoveAll(c => c.done);
			var q = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (var o in q) Kill(o);
			if (loadRequest >= 0) Load();
			behaviours.RemoveAll(b => b.destroyed);
			Input.End();
		}

		static void Each(string m)
		{
			foreach (var b in behaviours.ToArray())
				if (b.started && b.live) Send(b, m);
		}

		static void Load()
		{
			int i = loadRequest;
			loadRequest = -1;
			foreach (var g in objects.ToArray())
				if (g.transform.m_Parent is null && !g.asset && !g.keep) Kill(g);
			scene = new Scene { name = scenes[i].name, buildIndex = i };
			if (loading != null) loading.isDone = true;
			loading = null;
			scenes[i].build();
		}

		internal static int SceneIndex(string name)
		{
			int i = scenes.FindIndex(s => s.name == name);
			return i >= 0 ? i : throw new ArgumentException("Scene '" + name + "' is not registered (Engine.AddScene)");
		}
		internal static void RequestLoad(int i)
		{
			if (i < 0 || i >= scenes.Count) throw new ArgumentException("No scene with build index " + i);
			loadRequest = i;
		}

		/// <summary>
		/// Any two overlapping enabled box colliders that are not parent and child each get
		/// OnTriggerEnter2D once when they start to overlap. Unlike Unity, this ignores isTrigger
		/// and needs no Rigidbody2D, and no stay or exit messages are sent.
		/// </summary>
		static void Physics()
		{
			var cs = new List<(BoxCollider2D c, Vector3 p, Vector3 s)>();
			foreach (var g in objects)
				if (g.activeInHierarchy)
					foreach (var k in g.components)
						if (k is BoxCollider2D b && b.enabled)
						{
							var t = g.transform;
							var ls = t.lossyScale;
							var sz = Vector3.Scale(b.size, new Vector3(Math.Abs(ls.x), Math.Abs(ls.y), 1));
							if (sz.x > 0 && sz.y > 0) cs.Add((b, t.position + Vector3.Scale(b.offset, ls), sz));
						}
			var seen = new HashSet<(int, int)>();
			var enter = new List<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					var (a, pa, sa) = cs[i];
					var (b, pb, sb) = cs[j];
					if (Math.Abs(pa.x - pb.x) * 2 >= sa.x + sb.x || Math.Abs(pa.y - pb.y) * 2 >= sa.y + sb.y) continue;
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
					int x = a.GetInstanceID(), y = b.GetInstanceID();
					var key = x < y ? (x, y) : (y, x);
					seen.Add(key);
					if (!pairs.Contains(key)) enter.Add((a, b));
				}
			pairs = seen;
			foreach (var (a, b) in enter)
			{
				a.gameObject.SendMessage("OnTriggerEnter2D", b);
				b.gameObject.SendMessage("OnTriggerEnter2D", a);
			}
		}

		internal static void Kill(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				foreach (var c in g.components.ToArray()) Off(c);
				foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
				g.transform.m_Parent?.children.Remove(g.transform);
				foreach (var c in g.components) c.destroyed = true;
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (o is Component c && !(c is Transform))
			{
				Off(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void Off(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			invokes.RemoveAll(i => ReferenceEquals(i.b, b));
			if (b.live) { b.live = false; Send(b, "OnDisable"); }
			if (b.awoken) Send(b, "OnDestroy");
		}

		const BindingFlags BF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static void Send(MonoBehaviour b, string m, object arg = null)
		{
			var t = b.GetType();
			if (!methods.TryGetValue((t, m), out var ms))
			{
				var l = new List<MethodInfo>();
				for (var x = t; x != typeof(MonoBehaviour); x = x.BaseType)
					l.AddRange(x.GetMethods(BF).Where(q => q.Name == m && q.GetParameters().Length <= 1));
				methods[(t, m)] = ms = l.ToArray();
			}
			if (ms.Length == 0) return;
			var mi = ms.FirstOrDefault(q => q.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms[0];
			try
			{
				if (mi.Invoke(b, mi.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator e) b.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
			catch (ArgumentException e) { Console.Error.WriteLine(e); }
		}

		public static void Reset()
		{
			foreach (var g in objects)
			{
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); ops.Clear(); scenes.Clear(); pairs.Clear();
			now = 0; frame = building = 0; loadRequest = -1; loading = null;
			scene = new Scene { buildIndex = -1 };
			QuitRequested = false;
			Time.timeScale = 1;
			Input.Clear();
			PlayerPrefs.Reload();
			Resources.cache.Clear();
		}
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is always FrameTime and ignores timeScale, unlike Unity, where deltaTime
		/// scales with timeScale.
		/// </summary>
		public static float deltaTime => Engine.FrameTime;
		public static float fixedDeltaTime => Engine.FrameTime;
		public static float unscaledDeltaTime => Engine.FrameTime;
		public static float time => (float)Engine.now;
		public static float realtimeSinceStartup => (float)Engine.now;
		public static int frameCount => Engine.frame;
		public static float timeScale = 1;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal double start = Engine.now;
		internal int scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// OpenURL only prints the address instead of opening it. Quit prints a line and sets a
		/// flag that Player.Done reads, rather than closing the player.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void Quit() { Console.WriteLine("Quit"); Engine.QuitRequested = true; }
		public static void LoadLevel(int i) => SceneManager.LoadScene(i);
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static int loadedLevel => Engine.scene.buildIndex;
		public static string loadedLevelName => Engine.scene.name;
	}

	public static class Debug
	{
		public static void Log(object m) => Console.WriteLine(m);
		public static void Log(object m, Object context) => Console.WriteLine(m);
		public static void LogWarning(object m) => Console.WriteLine(m);
		public static void LogError(object m) => Console.WriteLine(m);
		public static void LogException(Exception e) => Console.WriteLine(e);
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;
		/// <summary>
		/// The fullscreen argument is ignored here.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool IsValid() => buildIndex >= 0;
	}

	public static class SceneManager
	{
		public static void LoadScene(string name) => Engine.RequestLoad(Engine.SceneIndex(name));
		public static void LoadScene(int buildIndex) => Engine.RequestLoad(buildIndex);
		public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(Engine.SceneIndex(name));
		public static AsyncOperation LoadSceneAsync(int buildIndex)
		{
			var a = new AsyncOperation { scene = buildIndex };
			Engine.ops.Add(a);
			return a;
		}
		public static Scene GetActiveScene() => Engine.scene;
	}
}
