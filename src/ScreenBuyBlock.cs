/*
 * An overlay that fades in over the screen and fades out again. Awake takes the first UITexture
 * among its children as the block widget. Show activates that widget and fades the whole object's
 * alpha to 1, and Hide fades it to 0 over 0.3 s before HideFirst deactivates the widget.
 */
using UnityEngine;
using System.Collections;

public class ScreenBuyBlock : MonoBehaviour {
	
	protected bool inTransition = false;
	protected bool outTransition = false;
	
	private UIWidget block;
	
	public bool InTransition() { return inTransition; }
	public bool OutTransition() { return outTransition; }
	public bool IsActive() { return gameObject.activeInHierarchy; }
	void Awake() {
		// Show and HideFirst use this without a null check, so at least one child UITexture must
		// exist.
		block = gameObject.GetComponentInChildren<UITexture> ();
	}
	public void Show() {
		block.gameObject.SetActive (true);
		StartCoroutine (ShowNow());
	}
	protected virtual IEnumerator ShowNow () {
		inTransition = true;

		TweenAlpha.Begin (gameObject, 0.5f, 1, 0);
		yield return null;

		inTransition = false;
	}

	public void HideFirst () {
		// A zero-length tween sets alpha to 0 immediately, and both transition flags are reset.
		TweenAlpha.Begin (gameObject, 0.0f, 0, 0);
		inTransition = false;
		outTransition = false;

		block.gameObject.SetActive (false);
	}
	public void Hide () {
		StartCoroutine (HideNow());
	}
	protected virtual IEnumerator HideNow () {

		outTransition = true;
		
		TweenAlpha.Begin (gameObject, 0.3f, 0, 0);
		yield return new WaitForSeconds(0.3f);


		HideFirst ();

	}

	
}
