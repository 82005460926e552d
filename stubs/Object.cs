// A plain stand-in of UnityEngine's Object, GameObject, Component and MonoBehaviour for running the scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		internal bool destroyed;
		string m_Name = "";
		public virtual string name { get => m_Name; set => m_Name = value; }
		public int GetInstanceID() => id;
		/// <summary>
		/// Uses the type's short name, while Unity prints the full one, as in "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override int GetHashCode() => id;
		public override bool Equals(object o) => o is Object x ? this == x : o is null && !this;
		public static implicit operator bool(Object o) => o is { destroyed: false };
		public static bool operator ==(Object a, Object b) => (a || b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			var g = o as GameObject ?? (o as Component)?.gameObject;
			if (g) g.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type t)
		{
			var r = new List<Object>();
			foreach (var g in Engine.objects.ToArray())
				if (g.activeInHierarchy)
				{
					if (t.IsInstanceOfType(g)) r.Add(g);
					r.AddRange(g.components.Where(t.IsInstanceOfType));
				}
			return r.ToArray();
		}

		public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Clone(original, parent, worldPositionStays, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, false, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);

		static Object Clone(Object o, Transform parent, bool stays, Vector3? pos, Quaternion? rot)
		{
			if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only GameObjects and components can be cloned here; Unity also instantiates other
			// Objects such as ScriptableObjects and materials.
			var src = o as GameObject ?? (o as Component)?.gameObject ?? throw new ArgumentException("Cannot instantiate " + o.GetType().Name);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject c;
			Engine.building++;
			try
			{
				c = CloneTree(src, map);
				c.name = src.name + "(Clone)";
				foreach (var kv in map.ToArray())
					if (kv.Key is Component k) CopyFields(k, kv.Value, k.GetType(), map);
				Transform t = c.transform, st = src.transform;
				if (parent is null || stays && pos == null)
				{
					t.localPosition = pos ?? st.position;
					t.localRotation = rot ?? st.rotation;
					if (parent is { }) { t.localScale = st.lossyScale; t.SetParent(parent, true); }
				}
				else
				{
					t.SetParent(parent, false);
					if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
				}
			}
			finally { Engine.building--; }
			c.Refresh();
			return map[o];
		}

		static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, m_Active = s.m_Active };
			map[s] = g;
			map[s.transform] = g.transform;
			foreach (var k in s.components)
				if (!(k is Transform)) g.Attach((Component)(map[k] = (Object)Activator.CreateInstance(k.GetType(), true)));
			foreach (var ch in s.transform.children)
				CloneTree(ch.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		const BindingFlags BF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static void CopyFields(object s, object d, Type type, Dictionary<Object, Object> map)
		{
			for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BF))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))
						f.SetValue(d, Copy(f.GetValue(s), map));
		}

		static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
		{
			object t = d.Target, n = t;
			if (t is Object o) n = Copy(o, map);
			else if (t != null && t.GetType().IsDefined(typeof(CompilerGeneratedAttribute)))
			{
				n = Activator.CreateInstance(t.GetType(), true);
				foreach (var f in t.GetType().GetFields()) f.SetValue(n, f.GetValue(t) is Object x ? Copy(x, map) : f.GetValue(t));
			}
			return ReferenceEquals(n, t) ? d : Delegate.CreateDelegate(d.GetType(), n, d.Method);
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return Serialized(t.GetElementType());
			if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case Array a:
					var r = (Array)a.Clone();
					for (int i = 0; i < r.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
					return r;
				case IList l:
					var n = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) n.Add(Copy(x, map));
					return n;
				case Events.UnityEventBase e:
					var ev = (Events.UnityEventBase)Activator.CreateInstance(v.GetType());
					foreach (var d in e.calls) ev.calls.Add(Rebind(d, map));
					return ev;
			}
			var ty = v.GetType();
			if (ty.IsValueType || v is string) return v;
			var c = Activator.CreateInstance(ty, true);
			CopyFields(v, c, ty, map);
			return c;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool m_Active = true, asset, keep;
		public Transform transform { get; }
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			// Every object gets a RectTransform here, while Unity gives a plain Transform to
			// objects created in code.
			Attach(transform = new RectTransform());
			Engine.objects.Add(this);
			foreach (var t in types) AddComponent(t);
		}

		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && !destroyed && (transform.m_Parent is Transform p ? p.gameObject.activeInHierarchy : !asset);
		public void SetActive(bool v)
		{
			if (m_Active == v) return;
			m_Active = v;
			Refresh();
		}
		public bool CompareTag(string t) => tag == t;

		internal void Refresh()
		{
			if (Engine.building > 0 || destroyed) return;
			foreach (var c in components.ToArray()) c.Sync();
			foreach (var t in transform.children.ToArray()) t.gameObject.Refresh();
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Engine.behaviours.Add(b);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var x in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (x != null && GetComponent(x) is null) AddComponent(x);
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			c.Sync();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public Component[] GetComponents(Type t) => components.Where(t.IsInstanceOfType).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type t, bool includeInactive = false) => Collect(t, includeInactive, true).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect(typeof(T), includeInactive, false).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => Collect(t, includeInactive, false).ToArray();
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type t)
		{
			for (var x = transform; x is { }; x = x.m_Parent)
				if (x.gameObject.GetComponent(t) is Component c) return c;
			return null;
		}
		List<Component> Collect(Type t, bool all, bool first, List<Component> r = null)
		{
			r ??= new List<Component>();
			if (!all && !m_Active) return r;
			foreach (var c in components)
				if (t.IsInstanceOfType(c)) { r.Add(c); if (first) return r; }
			foreach (var ch in transform.children)
				if (ch.gameObject.Collect(t, all, first, r).Count > 0 && first) return r;
			return r;
		}

		public void SendMessage(string m) => SendMessage(m, null);
		public void SendMessage(string m, SendMessageOptions o) => SendMessage(m, null);
		public void SendMessage(string m, object arg, SendMessageOptions o = SendMessageOptions.RequireReceiver)
		{
			// The SendMessageOptions argument is never read here, so both options act alike; in
			// Unity, RequireReceiver logs an error when no component has the method.
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b) Engine.Send(b, m, arg);
		}

		public static GameObject Find(string name)
		{
			var p = name.TrimStart('/').Split('/', 2);
			foreach (var g in Engine.objects.ToArray())
				if (g.name == p[0] && g.activeInHierarchy)
				{
					if (p.Length == 1) return g;
					var t = g.transform.Find(p[1]);
					if (t is { } && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.tag == t;
		internal virtual void Sync() { }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type t, bool includeInactive = false) => gameObject.GetComponentInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public Component GetComponentInParent(Type t) => gameObject.GetComponentInParent(t);
		public void SendMessage(string m) => gameObject.SendMessage(m, null);
		public void SendMessage(string m, object arg, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(m, arg);
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set { m_Enabled = value; Sync(); } }
		public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		internal override void Sync()
		{
			if (destroyed || Engine.building > 0) return;
			bool act = gameObject.activeInHierarchy;
			if (act && !awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake");
				act = gameObject.activeInHierarchy;
			}
			if (!act) Engine.coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, this));
			bool on = act && enabled && !destroyed;
			if (on == live) return;
			live = on;
			Engine.Send(this, on ? "OnEnable" : "OnDisable");
		}

		public void Invoke(string m, float time) => Engine.invokes.Add(new Engine.Inv { b = this, m = m, at = Engine.now + time });
		public void CancelInvoke() => CancelInvoke(null);
		public void CancelInvoke(string m) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this) && (m == null || i.m == m) && (i.off = true));
		public bool IsInvoking() => IsInvoking(null);
		public bool IsInvoking(string m) => Engine.invokes.Any(i => ReferenceEquals(i.b, this) && (m == null || i.m == m));

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Next();
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			var c = StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
			if (c != null) c.method = methodName;
			return c;
		}
		public void StopCoroutine(string methodName) => Engine.coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, this) && c.method == methodName);
		public void StopCoroutine(IEnumerator routine) => Engine.coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, this) && c.routine == routine);
		public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
		public void StopAllCoroutines() => Engine.coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, this));
		public static void print(object m) => Debug.Log(m);
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		int frame;
		double until;
		AsyncOperation op;
		Coroutine inner;

		internal bool Ready => Time.frameCount > frame && Engine.now >= until - 1e-6 && (op == null || op.isDone) && (inner == null || inner.done);

		internal void Next()
		{
			try { done = !routine.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e); done = true; }
			if (done) return;
			var y = routine.Current;
			frame = Time.frameCount;
			// WaitForEndOfFrame has no case of its own, so it resumes on the next frame like null,
			// while Unity resumes it at the end of the current frame.
			until = y is WaitForSeconds w ? Engine.now + w.seconds : 0;
			op = y as AsyncOperation;
			inner = y as Coroutine ?? (y is IEnumerator e2 ? owner.StartCoroutine(e2) : null);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) => m_Type0 = t;
		public RequireComponent(Type t, Type t1) : this(t) => m_Type1 = t1;
		public RequireComponent(Type t, Type t1, Type t2) : this(t, t1) => m_Type2 = t2;
	}
}
