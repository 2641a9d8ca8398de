/*
 * Plays a video ad and, when none is shown online, can fall back to an in-game offline ad with a
 * countdown before its close button appears. Show starts ShowNow, which subscribes AdLogicComplete
 * to AdLogic.onAdComplete and requests a video. The completion path picks one of three exits: a
 * short delay after an online ad, the offline countdown, or a switch back to portrait. Every exit
 * ends in AdEventComplete, which sets displayIndex to 1 one frame later, and ScreenIndex reports
 * that value.
 */
using UnityEngine;
using System.Collections;

public class ScreenAD : MonoBehaviour, IScreens	{

	// GUI
	public UIWidget btnClose;
	public UIWidget adOffline;
	public UIWidget txtLoading;
	public UILabel txtCounter;
	public UIGrid grid;
	public GameObject adFirstLetter;
	public GameObject adPebble;
	public GameObject adPukk;
	public GameObject adAZ;
	
	// variables
	private int countdownSec = 10;
	protected bool inTransition = false;
	protected bool outTransition = false;
	/// <summary>
	/// Set true by ShowNow and HideNow, and cleared only when the offline countdown completes in
	/// Update, so CloseAds does nothing until then.
	/// </summary>
	protected bool clickBlock = true;
	
	/// <summary>
	/// Returned by ScreenIndex: 0 while the ad is running, 1 once it has finished.
	/// </summary>
	protected int	displayIndex = 0;
	
	
	private bool isOfflineAd = false;
	private AnimationTimer offlineTimer;


	// screen interface
	public bool InTransition() { return inTransition; }
	public bool OutTransition() { return outTransition; }
	public bool IsActive() { return gameObject.activeInHierarchy; }
	public void Show() {
		gameObject.SetActive (true);
		// Reset before ShowNow so that a value of 1 left from a previous showing is not read
		// again.
		displayIndex = 0;
		StartCoroutine (ShowNow ());
	}
	protected virtual IEnumerator ShowNow () {
		inTransition = true;
		clickBlock = true;
		
		Debug.Log("View ad screen");

		// Subscribed here and removed in AdLogicComplete, so each Show handles exactly one
		// completion event.
		AdLogic.onAdComplete += AdLogicComplete;
		AdLogic.Instance.ShowVideo();
		yield return null;

		inTransition = false;
	}
	private void AdLogicComplete(bool showedAdOnline) {
		isOfflineAd = false;
		// Unsubscribes first so that a later completion event cannot run this handler again.
		AdLogic.onAdComplete -= AdLogicComplete;

		Debug.Log("ad complete, show online: " + showedAdOnline);

		if (showedAdOnline) {
			StartCoroutine(delayExit(0.2f));

		} else {
			if (GameSettings.adShowOffline) {
				StartCoroutine(ShowOfflineAd());
			}else{
				// When offline ads are disabled, the screen closes through the same path that
				// restores portrait orientation.
				StartCoroutine (delayExitiOS (0.2f));
			}
		}
	}

	private IEnumerator delayExit(float delay) {
		yield return new WaitForSeconds(delay);
		Debug.Log("ad delay exit");
		AdEventComplete();
	}
	private IEnumerator delayExitiOS (float delay) {
		yield return new WaitForSeconds (delay);
		// Forces portrait before the screen reports completion.
		Screen.orientation = ScreenOrientation.Portrait;
		AdEventComplete ();
	}

	private void OnApplicationPause(bool isPaused) {
	}

	/// <summary>
	/// Fades the offline panel only if it was shown, then defers the finished index by one frame
	/// through DelayComplete.
	/// </summary>
	private void AdEventComplete () {
		if (isOfflineAd) {
			adOffline.FadeOut(0.3f);
		}
		txtLoading.FadeOut (0.3f);

		StartCoroutine (DelayComplete());
	}
	private IEnumerator DelayComplete() {
		yield return null;

		displayIndex = 1;
	}

	private IEnumerator ShowOfflineAd () {
		isOfflineAd = true;
		adOffline.gameObject.SetActive (true);
		grid.gameObject.SetActive(false);
		adOffline.FadeIn (0.5f);
		btnClose.FadeOut (0.0f);

		txtCounter.FadeIn (0.0f);
		// Starts the label at countdownSec + 1 (11 with the default of 10) until Update overwrites
		// it on the next frame.
		txtCounter.text = "" + (countdownSec + 1);
		offlineTimer = new AnimationTimer (countdownSec - 1, 0);

		yield return null;
	}
	public void Update () {
		if (offlineTimer != null) {
			offlineTimer.Update ();
			// The counter shows countdownSec minus the rounded-up timer value; for example, a time
			// of 2.3 rounds up to 3 and the label shows 7.
			int timeNow = (int)Mathf.Ceil (offlineTimer.time);
			timeNow = countdownSec - timeNow;
			txtCounter.text = "" + timeNow;
			
			if (offlineTimer.isComplete) {
				// Clearing the timer stops this block from running again, so the close button is
				// faded in only once.
				offlineTimer = null;
				clickBlock = false;
				txtCounter.FadeOut (0.3f);
				StartCoroutine (DelayShowClose ());
			}
		}
	}
	private IEnumerator DelayShowClose() {
		btnClose.FadeIn (0.3f, 0.3f);
		yield return new WaitForSeconds (0.3f);

		// Runs after the 0.3 s wait so that the button colours are adjusted once its fade-in has
		// had time to finish.
		ButtonHelper.FixColors (btnClose.gameObject);
	}

	public void HideFirst () {
		// Widgets are cleared instantly only when HideNow has not already faded them.
		if (!outTransition) {
			txtLoading.FadeOut (0.0f);
			txtCounter.FadeOut (0.0f);
			btnClose.FadeOut (0.0f);
			adOffline.FadeOut (0.0f);

			adOffline.gameObject.SetActive (false);
		}
		outTransition = false;

		gameObject.SetActive (false);
		displayIndex = 0;
	}
	public void Hide () {
		// Starting a coroutine needs an active object, so Hide is skipped when the screen is
		// already inactive.
		if (gameObject.activeInHierarchy) {
			StartCoroutine (HideNow ());
		}
	}
	protected virtual IEnumerator HideNow () {
		clickBlock = true;
		outTransition = true;

		txtLoading.FadeOut (0.5f);		
		yield return new WaitForSeconds (0.5f);
		HideFirst ();
	}
	public int ScreenIndex() { return displayIndex; }

	public void CloseAds () {
		// Blocked until the offline countdown has ended.
		if (clickBlock) return;

		if(!inTransition) {
			StartCoroutine (delayExitiOS (0));
		}
	}

	/// <summary>
	/// Each Click handler logs a store link and opens it with Application.OpenURL.
	/// </summary>
	public void ClickAdPebble () {
		string link = "market://details?id=com.example.pebbleuniversefree";

		Debug.Log ("Surf to ad link " + link);
		Application.OpenURL (link);
	}

	public void ClickAdFirst () {
		string link = "https://itunes.apple.com/app/idAPP_ID_FIRST_LETTER";

		Debug.Log ("Surf to ad link " + link);
		Application.OpenURL (link);
	}

	public void ClickAdPukk () {
		string link = "https://itunes.apple.com/app/idAPP_ID_PUKK";

		Debug.Log ("Surf to ad link " + link);
		Application.OpenURL (link);
	}

	public void ClickAdAZ () {
		string link = "https://play.google.com/store/apps/details?id=com.example.azrockets";
		
		Debug.Log ("Surf to ad link " + link);
		Application.OpenURL (link);
	}

}
