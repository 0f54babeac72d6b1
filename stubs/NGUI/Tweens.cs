// Stand-in for NGUI's tweens: a tween moves its value from `from` to `to` over `duration` with the frames, ends
// at `to`, then calls `callWhenFinished` on `eventReceiver` by name (a missing method is ignored) and the
// onFinished delegates. Loop and PingPong tweens run until they are disabled.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float elapsed;

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }
	public void AddOnFinished(EventDelegate.Callback call) { onFinished.Add(new EventDelegate(call)); }
	public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

	protected abstract void Sample(float factor);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.elapsed = 0f;
		comp.delay = 0f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		// With no duration, the subclass's Begin sets the end value, but the tween stays enabled.
		// Its next Update then ends it and runs the finish calls, whereas NGUI's Begin disables
		// such a tween at once.
		if (duration <= 0f) { comp.duration = 0f; }
		return comp;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) { return; }
		// The method is never applied, so every style moves linearly; NGUI shapes this factor by
		// the chosen method.
		float t = duration <= 0f ? 1f : (elapsed - delay) / duration;
		if (style == Style.Once)
		{
			if (t < 1f) { Sample(t); return; }
			Sample(1f);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) { eventReceiver.SendMessage(callWhenFinished, this); }
			foreach (EventDelegate d in onFinished.ToArray()) { d.Execute(); }
			return;
		}
		float cycle = t - Mathf.FloorToInt(t);
		if (style == Style.PingPong && Mathf.FloorToInt(t) % 2 == 1) { cycle = 1f - cycle; }
		Sample(cycle);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f) { comp.Sample(1f); }
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f) { comp.Sample(1f); }
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f) { comp.Sample(1f); }
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.alpha = Mathf.Lerp(from, to, f); }
	}
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		comp.from = w == null ? 1f : w.alpha;
		comp.to = alpha;
		if (duration <= 0f) { comp.Sample(1f); }
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.color = Color.Lerp(from, to, f); }
	}
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		comp.from = w == null ? Color.white : w.color;
		comp.to = color;
		if (duration <= 0f) { comp.Sample(1f); }
		return comp;
	}
}
