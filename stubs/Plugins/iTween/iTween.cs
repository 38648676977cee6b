// Stand-in for iTween (the tweening library), written from the game's callers: MoveTo, ScaleTo, RotateBy,
// RotateAdd, FadeTo, PunchScale and ValueTo animate over the stand-in's frames, then send `oncomplete` (with
// `oncompleteparams`) to `oncompletetarget`; `onupdate` goes to `onupdatetarget` each frame. Keys are read
// without regard to case, numbers of any type are taken.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuad, easeOutQuint, easeOutExpo, easeInOutSine, linear }

	Hashtable args;
	string kind;
	float time = 1f, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	string loop = "none";
	bool started, forward = true;
	Action<float> apply;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[(string)args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotateby", args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotateadd", args); }
	public static void RotateAdd(GameObject target, Vector3 amount, float time) { RotateAdd(target, Hash("amount", amount, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punch", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	/// <summary>Ends every tween on the object where it stands, without its oncomplete.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) { t.apply = null; t.enabled = false; Destroy(t); }
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) h[e.Key] = e.Value;
		// A new tween of a kind replaces the running one of that kind, as iTween's conflict check does.
		if (kind != "value") foreach (iTween old in target.GetComponents<iTween>().Where(t => t.kind == kind)) { old.apply = null; old.enabled = false; Destroy(old); }
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = h;
		// A speed key is not read in this stub, unlike iTween, which then sets the tween's time
		// from it.
		if (h.ContainsKey("time")) tw.time = Num(h["time"]);
		if (h.ContainsKey("delay")) tw.delay = Num(h["delay"]);
		if (h["easetype"] is EaseType et) tw.ease = et;
		else if (h["easetype"] is string es && Enum.TryParse(es, out EaseType parsed)) tw.ease = parsed;
		if (h["looptype"] != null) tw.loop = h["looptype"].ToString().ToLowerInvariant();
	}

	static float Num(object o) { return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture); }

	bool Flag(string key) { return args[key] is bool b && b; }

	void Update()
	{
		if (args == null) return;
		if (!started)
		{
			if (delay > 0f) { delay -= Time.deltaTime; return; }
			// No onstart message is sent here, unlike iTween, which sends onstart to onstarttarget
			// once the delay has run out.
			started = true;
			apply = Prepare();
		}
		elapsed += Time.deltaTime;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Step(forward ? p : 1f - p);
		if (p < 1f) return;
		// A looping or ping-pong tween never sends oncomplete in this stub, unlike iTween, which
		// sends it at the end of each pass.
		if (loop == "loop") { elapsed = 0f; return; }
		if (loop == "pingpong") { elapsed = 0f; forward = !forward; return; }
		enabled = false;
		Destroy(this);
		Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
	}

	void Step(float p)
	{
		float e = Ease(p);
		apply?.Invoke(kind == "punch" ? p : e);
		// From and to must be numbers here, unlike iTween's ValueTo, which also tweens Vector2,
		// Vector3, Color and Rect values.
		if (kind == "value") Send("onupdate", "onupdatetarget", Mathf.Lerp(Num(args["from"]), Num(args["to"]), e));
		else Send("onupdate", "onupdatetarget", args["onupdateparams"]);
	}

	void Send(string key, string targetKey, object value)
	{
		if (!(args[key] is string method)) return;
		GameObject target = args[targetKey] as GameObject ?? gameObject;
		if (target != null) target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float p)
	{
		switch (ease)
		{
			case EaseType.linear: return p;
			case EaseType.easeOutQuad: return 1f - (1f - p) * (1f - p);
			case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - p, 5f);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(Mathf.PI * p);
			default: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
		}
	}

	Vector3 Target(string key, Vector3 from)
	{
		object v = args[key];
		Vector3 to = v is Transform t ? (key == "scale" ? t.localScale : t.position) : v is Vector3 vec ? vec : from;
		if (args["x"] != null) to.x = Num(args["x"]);
		if (args["y"] != null) to.y = Num(args["y"]);
		if (args["z"] != null) to.z = Num(args["z"]);
		return to;
	}

	// What the tween sets at each fraction, from the values at its start.
	Action<float> Prepare()
	{
		Transform tr = transform;
		switch (kind)
		{
			case "move":
				bool local = Flag("islocal");
				Vector3 p0 = local ? tr.localPosition : tr.position, p1 = Target("position", p0);
				return f => { Vector3 p = Vector3.Lerp(p0, p1, f); if (local) tr.localPosition = p; else tr.position = p; };
			case "scale":
				Vector3 s0 = tr.localScale, s1 = Target("scale", s0);
				return f => tr.localScale = Vector3.Lerp(s0, s1, f);
			case "rotateby":
			case "rotateadd":
				Vector3 r0 = tr.localEulerAngles, amount = args["amount"] is Vector3 a ? a : Vector3.zero;
				Vector3 r1 = r0 + amount * (kind == "rotateby" ? 360f : 1f);
				return f => tr.localEulerAngles = r0 + (r1 - r0) * f;
			case "fade":
				Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
				float[] a0 = renderers.Select(r => r.material.color.a).ToArray();
				float a1 = args["alpha"] != null ? Num(args["alpha"]) : 0f;
				return f => { for (int i = 0; i < renderers.Length; i++) { Color c = renderers[i].material.color; c.a = Mathf.Lerp(a0[i], a1, f); renderers[i].material.color = c; } };
			case "punch":
				Vector3 k0 = tr.localScale, punch = args["amount"] is Vector3 pa ? pa : Vector3.zero;
				return f => tr.localScale = k0 + punch * (Mathf.Sin(f * Mathf.PI * 6f) * (1f - f));
		}
		return null;
	}
}
