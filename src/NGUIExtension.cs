using System.Collections;
using UnityEngine;

/// <summary>
/// Alpha fades for NGUI widgets. A fade runs as the widget's coroutine "DoFade"; a new fade stops
/// the running one.
/// </summary>
public static class NGUIExtension
{
	public static void FadeIn(this UIWidget widget, float time, float delay = 0)
	{
		FadeTo(widget, 1f, time, delay);
	}

	public static void FadeOut(this UIWidget widget, float time, float delay = 0)
	{
		FadeTo(widget, 0f, time, delay);
	}

	public static void FadeTo(this UIWidget widget, float alpha, float time, float delay)
	{
		widget.StopCoroutine("DoFade");

		if ((time <= 0f && delay <= 0f) || !widget.gameObject.activeInHierarchy)
		{
			widget.alpha = alpha;
			return;
		}

		widget.StartCoroutine(DoFade(widget, alpha, time, delay));
	}

	static IEnumerator DoFade(UIWidget widget, float alpha, float time, float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		float from = widget.alpha;
		float elapsed = 0f;
		while (elapsed < time)
		{
			elapsed += Time.deltaTime;
			widget.alpha = Mathf.Lerp(from, alpha, elapsed / time);
			yield return null;
		}

		widget.alpha = alpha;
	}
}
