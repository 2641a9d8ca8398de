// Stand-in for NGUI's tweens: UITweener, TweenAlpha and TweenScale.
// A tween runs from `from` (factor 0) to `to` (factor 1) over `duration` seconds after `delay`,
// ticking in Update with Time.deltaTime. When it reaches its end it disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float duration = 1f;
	public float delay;

	float _factor;
	bool _forward = true;
	float _delayLeft;

	// Applies the tween at the given factor (0..1).
	protected abstract void Sample(float factor);

	// Starts over from the beginning (used by Begin). Duration 0 without delay ends at once.
	protected void Restart(float duration, float delay)
	{
		this.duration = duration;
		this.delay = delay;
		_factor = 0f;
		_forward = true;
		_delayLeft = delay;
		Sample(0f);
		enabled = true;
		if (duration <= 0f && delay <= 0f)
		{
			_factor = 1f;
			Sample(1f);
			Finish();
		}
	}

	public void PlayForward()
	{
		_forward = true;
		if (_factor >= 1f)
			_factor = 0f;
		enabled = true;
	}

	public void PlayReverse()
	{
		_forward = false;
		if (_factor <= 0f)
			_factor = 1f;
		enabled = true;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (_delayLeft > 0f)
		{
			_delayLeft -= dt;
			if (_delayLeft > 0f)
				return;
			dt = -_delayLeft;
			_delayLeft = 0f;
		}

		float step = duration > 0f ? dt / duration : 1f;
		_factor = Mathf.Clamp01(_forward ? _factor + step : _factor - step);
		Sample(_factor);

		if (_forward ? _factor >= 1f : _factor <= 0f)
			Finish();
	}

	void Finish()
	{
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The current tweened alpha.
	public float value { get; private set; }

	protected override void Sample(float factor)
	{
		value = factor >= 1f ? to : factor <= 0f ? from : from + (to - from) * factor;

		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = value;
			return;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = value;
	}

	float CurrentAlpha()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			return widget.alpha;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			return panel.alpha;
		return value;
	}

	// Fades the UIWidget (or else the UIPanel) on go from its current alpha to alpha.
	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null)
			tween = go.AddComponent<TweenAlpha>();
		tween.from = tween.CurrentAlpha();
		tween.to = alpha;
		tween.Restart(duration, delay);
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get; private set; }

	protected override void Sample(float factor)
	{
		value = factor >= 1f ? to : factor <= 0f ? from : Vector3.Lerp(from, to, factor);
		transform.localScale = value;
	}

	// Scales go from its current localScale to scale.
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null)
			tween = go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.Restart(duration, 0f);
		return tween;
	}
}
