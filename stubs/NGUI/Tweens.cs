// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, UIPlayTween): a played tween moves its value frame by frame and runs onFinished at its end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method;
	public Style style;
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	protected bool endsSet;
	private float factor;
	private float direction = 1f;
	private float waited;

	protected abstract void OnUpdate(float factor);

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		waited = 0f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = direction > 0f ? 0f : 1f;
		waited = 0f;
		OnUpdate(factor);
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (waited < delay) {
			waited += delta;
			return;
		}
		factor = Mathf.Clamp01(factor + (duration > 0f ? delta / duration : 1f) * direction);
		float f = factor;
		if (method == Method.EaseOut) {
			f = 1f - (1f - f) * (1f - f);
		} else if (method == Method.EaseInOut) {
			f = f * f * (3f - 2f * f);
		}
		OnUpdate(f);
		if ((direction > 0f && factor >= 1f) || (direction < 0f && factor <= 0f)) {
			if (style == Style.PingPong) {
				direction = -direction;
				return;
			}
			if (style == Style.Loop) {
				factor = 0f;
				return;
			}
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) {
			tween = go.AddComponent<T>();
		}
		tween.endsSet = true;
		tween.duration = duration;
		tween.factor = 0f;
		tween.Play(true);
		return tween;
	}
}

public abstract class UIValueTweener<T> : UITweener
{
	public T from;
	public T to;

	public abstract T value { get; set; }

	protected abstract T lerp(float factor);

	void Awake()
	{
		if (!endsSet) {
			endsSet = true;
			from = to = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = lerp(factor);
	}

	protected static TTween begin<TTween>(GameObject go, float duration, T end) where TTween : UIValueTweener<T>
	{
		TTween tween = Begin<TTween>(go, duration);
		tween.from = tween.value;
		tween.to = end;
		return tween;
	}
}

public abstract class UIVectorTweener : UIValueTweener<Vector3>
{
	protected override Vector3 lerp(float factor)
	{
		return from + (to - from) * factor;
	}
}

public class TweenPosition : UIVectorTweener
{
	public override Vector3 value {
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}
}

public class TweenScale : UIVectorTweener
{
	public override Vector3 value {
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return begin<TweenScale>(go, duration, scale);
	}
}

public class TweenAlpha : UIValueTweener<float>
{
	public override float value {
		get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : 1f; }
		set { UIRect rect = GetComponent<UIRect>(); if (rect != null) { rect.alpha = value; } }
	}

	protected override float lerp(float factor)
	{
		return from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
	{
		TweenAlpha tween = begin<TweenAlpha>(go, duration, alpha);
		tween.delay = delay;
		return tween;
	}
}

public class UIPlayTween : MonoBehaviour
{
	public void Play(bool forward)
	{
		// Plays every UITweener on this object, with no group filter and no other target, unlike
		// NGUI's UIPlayTween, whose tweenTarget, tweenGroup and includeChildren settings choose
		// the tweens.
		foreach (UITweener tween in GetComponents<UITweener>()) {
			bool idle = !tween.enabled;
			tween.Play(forward);
			if (idle) {
				tween.ResetToBeginning();
			}
		}
	}
}
