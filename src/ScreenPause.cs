/*
 * Runs the pause overlay. On show it fades global audio volume from 1 to 0 over 0.6 s, shows an ad
 * unless the purchase is unlocked, picks a random tip text and fades the panel in. On hide it
 * hides the ad, restores the volume and fades the panel out before deactivating. Closing goes
 * through ClickHide, which asks GameLogic to show the HUD.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class ScreenPause : MonoBehaviour, IScreens
{
	public UIWidget btn;
	public UILabel txtInfo;

	protected bool inTransition = false;
	protected bool outTransition = false;

	public bool InTransition() {
		return inTransition;
	}

	public bool OutTransition() {
		return outTransition;
	}

	public bool IsActive() {
		return this.gameObject.activeInHierarchy;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		StartCoroutine(ShowNow());
	}

	protected virtual IEnumerator ShowNow()
	{
		inTransition = true;

		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.6f, "onupdate", "updateSound"));

		if (!PurchaseLogicNew.Instance.HasUnlocked)
		{
			AdLogic.Instance.ShowAd();
		}
		// The integer Random.Range excludes its upper bound, so the keys used are pause_0 to
		// pause_9.
		int tIndex = Random.Range(0, 10);

		txtInfo.text = LocalizationManager.GetTermTranslation ("pause_" + tIndex);

		TweenAlpha.Begin (gameObject, 0.5f, 1f, 0f);
		yield return new WaitForSeconds(0.5f);

		gameObject.GetComponent<AndroidBack>().OnTrigger += OnAndroidBackTrigger;

		inTransition = false;
	}

	private void updateSound(float val) {
		// AudioListener.volume scales all game audio, so this mutes or restores every sound at
		// once.
		AudioListener.volume = val;
	}


	public void HideFirst()
	{
		if (!outTransition)
		{
			gameObject.GetComponent<UIPanel>().alpha = 0f;
		}
		outTransition = false;

		gameObject.SetActive(false);
	}

	public void Hide()
	{
		StartCoroutine(HideNow());
	}

	protected virtual IEnumerator HideNow()
	{
		outTransition = true;

		AdLogic.Instance.HideAd();

		gameObject.GetComponent<AndroidBack>().OnTrigger -= OnAndroidBackTrigger;


		// The volume always returns to 1, whatever level it had before pausing.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.6f, "onupdate", "updateSound"));
		yield return new WaitForSeconds(0.1f);

		TweenAlpha.Begin (gameObject, 0.5f, 0f, 0f);
		yield return new WaitForSeconds(0.5f);

		HideFirst();
	}

	public int ScreenIndex()
	{
		return 0;
	}

	private void OnAndroidBackTrigger() {
		ClickHide ();
	}

	private void OnTVTrigger(TVInput.TVInputActions key) {
		if (key == TVInput.TVInputActions.Menu)
			ClickHide ();

	}


	public void ClickHide()
	{
		// Ignored during either fade, so ShowHUD is not requested while the overlay is animating.
		if (!inTransition && !outTransition)
		{
			GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			logic.ShowHUD();
		}
	}
}
