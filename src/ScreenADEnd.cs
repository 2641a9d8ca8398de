/*
 * A short end-of-ad screen that fades in and then finishes by itself. After the fade-in it waits
 * two seconds and calls CloseScreen, which sets ScreenIndex to 1. Hide stops that timer by name
 * before fading out.
 */
using UnityEngine;
using System.Collections;

public class ScreenADEnd : MonoBehaviour, IScreens {
	
	/// <summary>
	/// Returned by ScreenIndex: 0 while shown, 1 once finished.
	/// </summary>
	protected int _screenIndex = 0;
	
	protected bool inTransition = false;
	protected bool outTransition = false;
	protected bool clickBlock = true;
	
	// screen interface
	public bool InTransition() { return inTransition; }
	public bool OutTransition() { return outTransition; }
	public bool IsActive() { return gameObject.activeInHierarchy; }
	public void Show() {
		_screenIndex = 0;
		Debug.Log ("show ad end");
		gameObject.SetActive (true);
		StartCoroutine (ShowNow());
	}
	protected virtual IEnumerator ShowNow () {
		inTransition = true;
		clickBlock = true;
		
		TweenAlpha.Begin (gameObject, 0.5f, 1, 0);
		yield return new WaitForSeconds(0.5f);
		
		// Started by string name so that Hide can cancel it with StopCoroutine("delayFinished").
		StartCoroutine ("delayFinished");

		inTransition = false;
		clickBlock = false;
	}
	private IEnumerator delayFinished () {
		yield return new WaitForSeconds(2f);
		// By the time this runs, ShowNow has already cleared clickBlock and inTransition, so the
		// call goes through.
		CloseScreen ();
	}

	public void HideFirst () {
		if (!outTransition) {
			TweenAlpha.Begin (gameObject, 0.0f, 0, 0);
		}
		outTransition = false;
		
		gameObject.SetActive (false);
	}
	public void Hide () {
		// Cancels the pending auto-close so that it cannot set the index after the screen starts
		// hiding.
		StopCoroutine ("delayFinished");
		StartCoroutine (HideNow());
	}
	protected virtual IEnumerator HideNow () {
		clickBlock = true;
		outTransition = true;
		
		TweenAlpha.Begin (gameObject, 0.5f, 0, 0);
		yield return new WaitForSeconds(0.5f);
		HideFirst ();
	}
	public int ScreenIndex() { return _screenIndex; }
	
	/// <summary>
	/// Also used as the click handler; it is ignored during the fade-in.
	/// </summary>
	public void CloseScreen () {
		if (clickBlock) return;

		Debug.Log ("CLICK " + inTransition);

		if(!inTransition) {
			_screenIndex = 1;
		}
	}
	
}
