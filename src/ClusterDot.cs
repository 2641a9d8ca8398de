/*
 * Fades its widget in over 0.3, and out over 0.1 when hit, otherwise 0.3.
 */
using UnityEngine;

public class ClusterDot : MonoBehaviour
{
	public void Show()
	{
		GetComponent<UIWidget>().FadeIn(0.3f);
	}

	public void Hide(bool pIsHit)
	{
		GetComponent<UIWidget>().FadeOut(pIsHit ? 0.1f : 0.3f);
	}
}
