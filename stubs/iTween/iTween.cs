// Stands in for iTween, the tweening plug-in: moves, scales, rotates or counts a value to its target over time (linearly), then calls back.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeOutCirc, easeOutBounce, easeInBack, easeOutBack, easeInOutBack, easeOutElastic }
	public enum LoopType { none, loop, pingPong }

	public bool isCustomForceStop;

	string kind;
	Hashtable args;
	bool started, local, ignoreTimeScale;
	float delay, time = 1, elapsed;
	LoopType loopType;
	object from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	public static void Stop(GameObject target, bool includechildren = false)
	{
		foreach (iTween t in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>()) t.Kill();
	}

	// A new move, scale, rotate or fade replaces a running one of its kind on the target, as the plug-in does.
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		if (kind != "value")
			foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == kind && old.started) old.Kill();
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		if (args.ContainsKey("delay")) t.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("looptype")) t.loopType = (LoopType)args["looptype"];
	}

	void Kill()
	{
		enabled = false;
		Destroy(this);
	}

	Vector3 Current()
	{
		if (kind == "scale") return transform.localScale;
		if (kind == "rotate") return local ? transform.localEulerAngles : transform.eulerAngles;
		return local ? transform.localPosition : transform.position;
	}

	Vector3 Target(Vector3 v)
	{
		object t = args[kind == "move" ? "position" : kind == "scale" ? "scale" : "rotation"];
		if (t != null) v = (Vector3)t;
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	// Start values are taken when the delay is over, as the plug-in does.
	void Begin()
	{
		started = true;
		if (kind == "value")
		{
			// Only numbers are read as from and to here, while iTween's ValueTo also takes
			// vectors, colours and rects.
			from = Convert.ToSingle(args["from"]);
			to = Convert.ToSingle(args["to"]);
		}
		else if (kind != "fade")
		{
			from = Current();
			to = Target((Vector3)from);
		}
		if (args.ContainsKey("speed")) time = Math.Abs((float)to - (float)from) / Convert.ToSingle(args["speed"]);
		CallBack("onstart", null);
	}

	object Value(float p)
	{
		if (from is float) return Mathf.Lerp((float)from, (float)to, p);
		return Vector3.Lerp((Vector3)from, (Vector3)to, p);
	}

	void Apply(float p)
	{
		// A fade changes nothing in this stub, while iTween's FadeTo changes the alpha of the
		// target's colours.
		if (kind == "fade") return;
		object v = Value(p);
		if (kind == "value") CallBack("onupdate", v);
		else
		{
			Vector3 w = (Vector3)v;
			if (kind == "scale") transform.localScale = w;
			else if (kind == "rotate") { if (local) transform.localEulerAngles = w; else transform.eulerAngles = w; }
			else if (local) transform.localPosition = w;
			else transform.position = w;
			CallBack("onupdate", null);
		}
	}

	void CallBack(string name, object value)
	{
		if (!(args[name] is string)) return;
		GameObject target = args[name + "target"] as GameObject ?? gameObject;
		target.SendMessage((string)args[name], value ?? args[name + "params"], SendMessageOptions.DontRequireReceiver);
	}

	// A forced stop holds the tween where it is.
	void Update()
	{
		if (isCustomForceStop) return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			delay -= dt;
			if (delay > 0) return;
			dt = -delay;
			Begin();
		}
		elapsed += dt;
		// Progress runs linearly here whatever easetype the arguments name, while iTween shapes it
		// by the ease type, which defaults to easeOutExpo.
		float p = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
		Apply(p);
		if (p < 1) return;
		if (loopType == LoopType.none) Kill();
		else
		{
			elapsed = 0;
			if (loopType == LoopType.pingPong) { object f = from; from = to; to = f; }
		}
		CallBack("oncomplete", null);
	}
}
