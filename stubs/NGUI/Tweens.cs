// Replacement for the NGUI toolkit (2.x), written from the game's callers: tweens over the stand-in's frames.
using System.Linq;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay, duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	float factor, startTime, direction = 1f;
	bool started;

	float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * direction; } }

	void Update()
	{
		if (!started) { started = true; startTime = Time.time + delay; }
		if (Time.time < startTime) return;
		// The tween always advances on scaled game time (Time.deltaTime) in this stub. NGUI's
		// tweener ignores the time scale by default and runs on real time, so here a paused or
		// slowed game stops or slows its tweens.
		factor += amountPerDelta * Time.deltaTime;
		if (style == Style.Loop && factor > 1f) factor -= Mathf.Floor(factor);
		else if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			factor = factor > 1f ? 1f - (factor - Mathf.Floor(factor)) : -factor - Mathf.Floor(-factor);
			direction = -direction;
		}
		if (style == Style.Once && (factor > 1f || factor < 0f))
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor, true);
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			// A callback that restarted the tween keeps it running.
			if ((factor == 1f && direction > 0f) || (factor == 0f && direction < 0f)) enabled = false;
		}
		else Sample(factor, false);
	}

	void Sample(float f, bool isFinished)
	{
		float v = Mathf.Clamp01(f);
		switch (method)
		{
			case Method.EaseIn: v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v)); break;
			case Method.EaseOut: v = Mathf.Sin(0.5f * Mathf.PI * v); break;
			case Method.EaseInOut: v -= Mathf.Sin(v * 2f * Mathf.PI) / (2f * Mathf.PI); break;
			case Method.BounceIn: v = Bounce(v); break;
			case Method.BounceOut: v = 1f - Bounce(1f - v); break;
		}
		OnUpdate(v, isFinished);
	}

	static float Bounce(float v)
	{
		if (v < 0.363636f) return 7.5685f * v * v;
		if (v < 0.727272f) { v -= 0.545454f; return 7.5625f * v * v + 0.75f; }
		if (v < 0.909090f) { v -= 0.818181f; return 7.5625f * v * v + 0.9375f; }
		v -= 0.9545454f;
		return 7.5625f * v * v + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void Reset()
	{
		started = false;
		factor = direction < 0f ? 1f : 0f;
		Sample(factor, false);
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponents<T>().FirstOrDefault() ?? go.AddComponent<T>();
		comp.started = false;
		comp.duration = duration;
		comp.factor = 0f;
		comp.direction = 1f;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}

	// An instant tween takes its end value at once.
	protected static T Finish<T>(T comp) where T : UITweener
	{
		if (comp.duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	/// <summary>The alpha of the widget on this object, else of the panel.</summary>
	float alpha
	{
		get
		{
			UIWidget w = GetComponents<UIWidget>().FirstOrDefault();
			if (w != null) return w.alpha;
			UIPanel p = GetComponents<UIPanel>().FirstOrDefault();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponents<UIWidget>().FirstOrDefault();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponents<UIPanel>().FirstOrDefault();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return Finish(comp);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	/// <summary>The colour of the widget on this object, else of its renderer's material.</summary>
	public Color color
	{
		get
		{
			UIWidget w = GetComponents<UIWidget>().FirstOrDefault();
			if (w != null) return w.color;
			// With no widget, this stub falls back only to the renderer's material. NGUI's
			// TweenColor also drives the colour of a Light on the object, which this stub leaves
			// untouched.
			Renderer r = GetComponents<Renderer>().FirstOrDefault();
			return r != null ? r.material.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponents<UIWidget>().FirstOrDefault();
			if (w != null) { w.color = value; return; }
			Renderer r = GetComponents<Renderer>().FirstOrDefault();
			if (r != null) r.material.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return Finish(comp);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		return Finish(comp);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		return Finish(comp);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.transform.localScale;
		comp.to = scale;
		return Finish(comp);
	}
}
