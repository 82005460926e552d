// Stands in for iTween: each tween is a component on the tweened object that moves it linearly and then removes itself.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Keys such as easetype and delay are never read, so each tween starts on its first Update at
/// constant speed, unlike iTween, which honours those keys.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInSine, easeOutSine, easeInOutSine, easeInBack, easeOutBack, easeInOutBack, easeInBounce, easeOutBounce, easeInOutBounce, punch }

	Hashtable args;
	int kind;
	float time, elapsed;
	bool started, local;
	Vector3 from, to;

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Args("position", position, time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Args("scale", scale, time)); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Args("rotation", rotation, time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, 0); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, 1); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, 2); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, 3); }

	static Hashtable Args(string key, Vector3 v, float time)
	{
		Hashtable h = new Hashtable();
		h[key] = v;
		h["time"] = time;
		return h;
	}

	static void Launch(GameObject target, Hashtable args, int kind)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = args;
		t.kind = kind;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.local = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
	}

	Vector3 Target(string key, Vector3 v)
	{
		if (args[key] is Vector3) return (Vector3)args[key];
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	void Call(string e)
	{
		if (args[e] == null) return;
		GameObject target = args[e + "target"] as GameObject;
		(target == null ? gameObject : target).SendMessage((string)args[e], args[e + "params"]);
	}

	void Set(Vector3 v)
	{
		if (kind == 0 && !local) transform.position = v;
		else if (kind < 2) transform.localPosition = v;
		else if (kind == 2) transform.localScale = v;
	}

	void Update()
	{
		if (!started)
		{
			started = true;
			if (kind == 0) to = Target("position", from = local ? transform.localPosition : transform.position);
			else if (kind == 1) to = (from = transform.localPosition) + Target("amount", Vector3.zero);
			else if (kind == 2) to = Target("scale", from = transform.localScale);
			else to = Target("rotation", Vector3.zero);
			Call("onstart");
		}
		elapsed += Time.deltaTime;
		bool done = elapsed >= time;
		Set(done ? to : Vector3.Lerp(from, to, elapsed / time));
		if (!done) return;
		// RotateTo leaves the rotation alone for the whole duration and sets it in one step here,
		// while iTween turns the object gradually.
		if (kind == 3) transform.localRotation = Quaternion.Euler(to);
		Call("oncomplete");
		Destroy(this);
	}
}
