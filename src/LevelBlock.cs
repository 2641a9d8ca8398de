using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level of the game, named by its levelMin ("Block 12"). The path is in world coordinates.
/// BlocksCreator spawns the rockets and clusters as pooled children of the block.
/// </summary>
public class LevelBlock : MonoBehaviour
{
	public Vector3[] path;
	public int levelMin;
	public int levelMax;
	public float speedOffset = 1f;
	public float rotationSpeed = 1f;

	public float Distance { get; private set; }
	public bool inTransition { get; private set; }
	public bool outTransition { get; private set; }

	private const float fadeTime = 0.5f;

	/// <summary>
	/// Length of the path in world units, sampled along iTween.PointOnPath.
	/// </summary>
	public void CalculateDistance()
	{
		int samples = 100;
		Distance = 0f;

		Vector3 last = iTween.PointOnPath(path, 0f);
		for (int i = 1; i <= samples; i++)
		{
			Vector3 next = iTween.PointOnPath(path, (float)i / samples);
			Distance += Vector3.Distance(last, next);
			last = next;
		}
	}

	public void Enable()
	{
		gameObject.SetActive(true);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

	public void Show()
	{
		inTransition = true;
		StartCoroutine(ShowNow());
	}

	IEnumerator ShowNow()
	{
		foreach (UIWidget widget in OwnWidgets())
		{
			widget.FadeIn(fadeTime);
		}

		yield return new WaitForSeconds(fadeTime);

		// The rockets and clusters start counting their delays now.
		foreach (Rocket rocket in GetComponentsInChildren<Rocket>())
		{
			rocket.isInitialized = true;
		}
		foreach (Cluster cluster in GetComponentsInChildren<Cluster>())
		{
			cluster.isInitialized = true;
		}

		inTransition = false;
	}

	/// <summary>
	/// Unhit clusters and unlaunched rockets finish: their state machines take them away.
	/// </summary>
	public void Hide()
	{
		outTransition = true;

		foreach (Cluster cluster in GetComponentsInChildren<Cluster>())
		{
			if (!cluster.isHit)
				cluster.isFinished = true;
		}
		foreach (Rocket rocket in GetComponentsInChildren<Rocket>())
		{
			if (!rocket.isReleased && !rocket.isFinished)
				rocket.isFinished = true;
		}

		StartCoroutine(HideNow());
	}

	IEnumerator HideNow()
	{
		foreach (UIWidget widget in OwnWidgets())
		{
			widget.FadeOut(fadeTime);
		}

		yield return new WaitForSeconds(fadeTime);

		outTransition = false;
	}

	public int nameNumber()
	{
		string digits = string.Empty;
		foreach (char c in name)
		{
			if (char.IsDigit(c))
				digits += c;
		}

		int number = 0;
		int.TryParse(digits, out number);
		return number;
	}

	// the block's own widgets, not those of the pooled objects under it
	private List<UIWidget> OwnWidgets()
	{
		List<UIWidget> list = new List<UIWidget>(GetComponents<UIWidget>());
		foreach (Transform child in transform)
		{
			if (!ResourcePool.resourceTypes.ContainsKey(child.gameObject))
				list.AddRange(child.GetComponentsInChildren<UIWidget>());
		}
		return list;
	}
}
