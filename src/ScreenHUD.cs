/*
 * Runs the in-game HUD, which shows the rocket hit count and a pause button. Show activates the
 * object and starts ShowNow, which fades the widgets in after 0.5 s, subscribes to the Android
 * back button and then clears inTransition. Hide starts HideNow by name, which unsubscribes, fades
 * out and then calls HideFirst to deactivate. Pause requests from the back button, from the app
 * going to background or from TV input all go through ClickPause. ClickPause reaches GameLogic
 * only when no transition or click block is active.
 */
using UnityEngine;
using System.Collections;

public class ScreenHUD : MonoBehaviour, IScreens
{
	public UILabel txtScore;
	public UIWidget btnPause;

	protected bool inTransition = false;
	protected bool outTransition = false;

	private GameLogic logic;
	bool clickBlock = false;

	public bool InTransition() {
		return inTransition;
	}

	public bool OutTransition() {
		return outTransition;
	}

	public bool IsActive() {
		return this.gameObject.activeInHierarchy;
	}

	private void Awake()
	{
		logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
	}

	public void Show()
	{
		outTransition = false;
		// Hide starts HideNow by its name, so it can be stopped by name here. This cancels a
		// fade-out still in progress, so it cannot call HideFirst and deactivate the screen that
		// is being shown again.
		StopCoroutine("HideNow");
		NGUITools.SetActive(gameObject, true);

		StartCoroutine(ShowNow());
	}
	 
	protected virtual IEnumerator ShowNow()
	{
		inTransition = true;
		UpdateHits();
		yield return new WaitForSeconds(0.5f);
		btnPause.GetComponent<UIWidget>().FadeIn(0.5f);
		txtScore.GetComponent<UIWidget>().FadeIn(0.5f);

		yield return new WaitForSeconds(0.5f);

		ButtonHelper.FixColors(btnPause.gameObject);

		// The handler is added only once the fade-in is done, and HideNow removes it. Each
		// show/hide cycle therefore keeps a single subscription.
		gameObject.GetComponent<AndroidBack>().OnTrigger += OnAndroidBackTrigger;


		clickBlock = false;
		inTransition = false;
	}

	public void HideFirst()
	{
		// While ShowNow is still running, the screen is not deactivated.
		if (inTransition)
			return;

		// Coming from HideNow, outTransition is true and the widgets have already faded over 0.5
		// s. On a direct call, they are made invisible at once.
		if (!outTransition)
		{
			btnPause.GetComponent<UIWidget>().FadeOut(0f);
			txtScore.GetComponent<UIWidget>().FadeOut(0f);
		}
		outTransition = false;
		gameObject.SetActive(false);
	}

	public void Hide()
	{
		if (!gameObject.activeSelf)
			return;

		StartCoroutine("HideNow");
	}

	protected virtual IEnumerator HideNow()
	{
		outTransition = true;

		gameObject.GetComponent<AndroidBack>().OnTrigger -= OnAndroidBackTrigger;

		yield return null;

		btnPause.GetComponent<UIWidget>().FadeOut(0.5f);
		txtScore.GetComponent<UIWidget>().FadeOut(0.5f);

		yield return new WaitForSeconds(0.5f);

		HideFirst();
	}

	public int ScreenIndex()
	{
		return 0;
	}

	public void UpdateHits()
	{
		string scoreText = logic.rocketHits.ToString();
		// Pads the count to at least two digits: 7 hits shows "07", while 12 stays "12".
		if (logic.rocketHits < 10)
			scoreText = "0" + scoreText;
		
		txtScore.text = scoreText;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log ("Pause in screen hud " + pauseStatus + ", active. " + gameObject.activeInHierarchy);
		// If the app goes to background while the HUD is visible, the pause screen opens, subject
		// to the guards in ClickPause.
		if (pauseStatus && gameObject.activeInHierarchy)
			ClickPause ();
	}

	public void BlockClick(bool block)
	{
		clickBlock = block;
	}

	private void OnTVTrigger(TVInput.TVInputActions key) {
		if (key == TVInput.TVInputActions.Menu)
			ClickPause ();
		else if (key == TVInput.TVInputActions.Tap || key == TVInput.TVInputActions.Touch)
			ClickTrigger ();
	}
	private void OnAndroidBackTrigger() {
		ClickPause ();
	}
		
	public void ClickTrigger()
	{
		logic.TriggerRocket();
	}

	public void ClickPause()
	{
		if (!inTransition && !outTransition && !clickBlock)
		{
			GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			logic.ShowPause();
		}
	}
}
