// A plain stand-in of UnityEngine's Resources: JSON prefabs, .txt text assets and placeholder sprites under Engine.ResourcesRoot, for running the scripts without Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		const BindingFlags BF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			string f = Path.Combine(Engine.ResourcesRoot, path);
			bool any = type == typeof(Object);
			if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var g = (GameObject)Cached("p:" + path, () => File.Exists(f + ".json") ? Prefab(path, f + ".json") : null);
				if (g is { }) return any || type == typeof(GameObject) ? g : g.GetComponent(type);
			}
			if ((any || type == typeof(TextAsset)) && File.Exists(f + ".txt"))
				return Cached("t:" + path, () => new TextAsset(File.ReadAllText(f + ".txt")) { name = Path.GetFileName(path) });
			if ((any || type == typeof(Sprite)) && File.Exists(f + ".png"))
				return Cached("s:" + path, () => new Sprite { name = Path.GetFileName(path) });
			// Types other than prefabs, components, text and sprites, such as audio clips, give
			// null here, where Unity would load them.
			return null;
		}

		static Object Cached(string key, Func<Object> make)
		{
			if (!cache.TryGetValue(key, out var o) || !o) cache[key] = o = make();
			return o;
		}

		static GameObject Prefab(string path, string file)
		{
			using var doc = JsonDocument.Parse(File.ReadAllText(file));
			var root = Engine.Prefab(Path.GetFileName(path));
			var sets = new List<(Component, JsonProperty)>();
			Build(root, doc.RootElement, sets);
			foreach (var (c, p) in sets) Set(c, p, root);
			return root;
		}

		static void Build(GameObject g, JsonElement e, List<(Component, JsonProperty)> sets)
		{
			foreach (var p in e.EnumerateObject())
				switch (p.Name)
				{
					case "name": g.name = p.Value.GetString(); break;
					case "tag": g.tag = p.Value.GetString(); break;
					case "active": g.m_Active = p.Value.GetBoolean(); break;
					case "position": g.transform.localPosition = (Vector3)Conv(typeof(Vector3), p.Value, null); break;
					case "components":
						foreach (var c in p.Value.EnumerateArray())
						{
							var t = FindType(c.GetProperty("type").GetString());
							var k = typeof(Transform).IsAssignableFrom(t) ? g.transform : g.AddComponent(t);
							foreach (var f in c.EnumerateObject()) if (f.Name != "type") sets.Add((k, f));
						}
						break;
					case "children":
						foreach (var c in p.Value.EnumerateArray())
						{
							var ch = new GameObject("GameObject");
							ch.transform.SetParent(g.transform, false);
							Build(ch, c, sets);
						}
						break;
				}
		}

		static Type FindType(string n)
		{
			if (types.TryGetValue(n, out var t)) return t;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
				t ??= ts.FirstOrDefault(x => x.Name == n && typeof(Component).IsAssignableFrom(x));
			}
			return types[n] = t ?? throw new ArgumentException("Prefab component type not found: " + n);
		}

		static void Set(Component c, JsonProperty p, GameObject root)
		{
			for (var t = c.GetType(); t != null; t = t.BaseType)
			{
				if (t.GetField(p.Name, BF) is FieldInfo f) { f.SetValue(c, Conv(f.FieldType, p.Value, root)); return; }
				if (t.GetProperty(p.Name, BF) is PropertyInfo q && q.CanWrite) { q.SetValue(c, Conv(q.PropertyType, p.Value, root)); return; }
			}
			throw new ArgumentException("No field " + p.Name + " in " + c.GetType().Name);
		}

		static object Conv(Type t, JsonElement v, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(Sprite)) return Load(v.GetString(), t);
			if (typeof(Object).IsAssignableFrom(t))
			{
				var s = v.GetString();
				var x = s == "" ? root.transform : root.transform.Find(s);
				return x is null ? null : t == typeof(GameObject) ? x.gameObject : (object)x.GetComponent(t);
			}
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
			{
				var n = v.EnumerateArray().Select(e => e.GetSingle()).Concat(new[] { 0f, 0f, 0f, 1f }).ToArray();
				return t == typeof(Vector2) ? new Vector2(n[0], n[1]) : t == typeof(Vector3) ? new Vector3(n[0], n[1], n[2]) : (object)new Color(n[0], n[1], n[2], v.GetArrayLength() > 3 ? n[3] : 1);
			}
			if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var a = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (var e in v.EnumerateArray()) a.SetValue(Conv(et, e, root), i++);
				return t.IsArray ? a : Activator.CreateInstance(t, a);
			}
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt32());
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
		}
	}
}
