using UnityEngine;

/// <summary>
/// Keeps the view on the 1080×1920 portrait design.
/// </summary>
public class ResolutionLocker : MonoBehaviour
{
	public void Refresh()
	{
		Camera cam = Camera.main;
		if (cam)
		{
			cam.orthographicSize = 1f;
			cam.aspect = 1080f / 1920f;
		}
	}
}
