/*
 * Activates its object and fades in its UIWidget, if any, over 0.5.
 */
using UnityEngine;

public class BackgroundItem : MonoBehaviour
{
	public void Enable()
	{
		gameObject.SetActive(true);

		UIWidget widget = GetComponent<UIWidget>();
		if (widget)
		{
			widget.FadeIn(0.5f);
		}
	}
}
