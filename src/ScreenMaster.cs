/*
 * Runs the master-mode screen: a column of rocket images with shadows, plus a switch between
 * normal and master mode. Show records the MASTERMODE preference at opening time. ShowNow fades
 * the rocket pairs in with a stagger and fades the whole panel in. ClickSwapMode flips the stored
 * preference. When the screen closes, HideNow resets the game only if the mode now differs from
 * the one recorded in Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class ScreenMaster : MonoBehaviour, IScreens
{
	protected bool inTransition = false;
	protected bool outTransition = false;

	protected bool clickBlock = false;

	protected int displayIndex = 0;

	protected int startGameMode = 0;

	private int posItemIndex = 0;


	public GameObject widgetDefault;
	public GameObject widgetTV;
	public GameObject widgetTVTitle;


	/// <summary>
	/// Set to masterRocketsDefault in Awake. Entries alternate rocket, shadow, rocket, shadow.
	/// </summary>
	UIWidget[] masterRockets;
	public UIWidget[] masterRocketsDefault;
	public UIWidget[] masterRocketsTV;

	public List<Transform> masterRocketsList;


	public int ScreenIndex()
	{
		return displayIndex;	
	}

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
		masterRockets = masterRocketsDefault;

		widgetDefault.SetActive(true);
		widgetTV.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		displayIndex = 0;

		startGameMode = PlayerPrefs.GetInt("MASTERMODE", 0);

		UpdateMode(startGameMode);

		StartCoroutine(ShowNow());
	}

	protected virtual IEnumerator ShowNow()
	{
		inTransition = true;
		clickBlock = true;

		int index = 0;
		int section = MasterIndexUtil.GetIndex();
		// Pairs up to and including the MasterIndexUtil index fade to full alpha; later pairs fade
		// only to 0.4. Each pair starts 0.1 s after the previous one. Example: 10 entries give 5
		// pairs, and with index 2, pairs 0–2 are full while pairs 3 and 4 are dimmed, pair 4
		// starting 0.4 s late.
		for (int i = 0; i < masterRockets.Length / 2; i++)
		{
			int ix = i * 2;
			UIWidget rocket = masterRockets[ix];
			UIWidget shadow = masterRockets[ix + 1];

			rocket.gameObject.SetActive(true);
			shadow.gameObject.SetActive(true);

			rocket.alpha = 0f;
			shadow.alpha = 0f;

			if (index <= section)
			{
				rocket.FadeIn(0.4f, 0.1f * index);
				shadow.FadeIn(0.4f, 0.1f * index);
			}
			else
			{
				rocket.FadeTo(0.4f, 0.4f, 0.1f * index);
				shadow.FadeTo(0.4f, 0.4f, 0.1f * index);
			}

			index++;
		}

		// The panel fades to alpha 1 over 0.5 s, but input is re-enabled after a single frame,
		// while that fade is still running.
		TweenAlpha.Begin(gameObject, 0.5f, 1f, 0f);
		yield return null;
		
		gameObject.GetComponent<AndroidBack>().OnTrigger += OnAndroidBackTrigger;


		clickBlock = false;
		inTransition = false;
		Debug.Log ("Screen master: Show");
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
		clickBlock = true; 
		outTransition = true;

		gameObject.GetComponent<AndroidBack>().OnTrigger -= OnAndroidBackTrigger;

		// Compared against the mode recorded in Show, so switching twice ends in the starting mode
		// and causes no reset.
		if (startGameMode != PlayerPrefs.GetInt("MASTERMODE", 0))
		{
			GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			logic.ResetGame(false);
		}

		TweenAlpha.Begin(gameObject, 0.5f, 0f, 0f);
		yield return new WaitForSeconds(0.5f);

		Debug.Log ("Screen master: Hide");

		HideFirst();
	}

	private void OnAndroidBackTrigger() {
		if (inTransition || clickBlock) {
			return;
		}

		ClickClose ();
	}

	private void OnTVTrigger(TVInput.TVInputActions key) {
		Debug.Log ("click: " + key + " , in: " + inTransition + ", bl: " + clickBlock);
		if (inTransition || clickBlock) {
			return;
		}

		if (key == TVInput.TVInputActions.Tap || key == TVInput.TVInputActions.Menu) {
			ClickClose ();
		} else if (key == TVInput.TVInputActions.dPadUp) {
			posItemIndex--;
			if (posItemIndex < 0)
				posItemIndex = 0;
			UpdateSelection();
		} else if (key == TVInput.TVInputActions.dPadDown) {
			// posItemIndex is clamped to the range 0 .. masterRocketsList.Count - 1.
			posItemIndex++;
			if (posItemIndex >= masterRocketsList.Count)
				posItemIndex = masterRocketsList.Count - 1;
			UpdateSelection();
		}
	}

	private void UpdateSelection()
	{
	}

	public void ClickClose()
	{
		// clickBlock stays set through HideNow and is only cleared by the next ShowNow, so close
		// runs once per showing.
		if (clickBlock)
			return;
		clickBlock = true;
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
		Hide();
	}

	public void ClickSwapMode()
	{
		// A stored 0 becomes 1; any other stored value becomes 0.
		int currentMode = PlayerPrefs.GetInt("MASTERMODE", 0);
		if (currentMode == 0)
			currentMode = 1;
		else
			currentMode = 0;

		PlayerPrefs.SetInt("MASTERMODE", currentMode);

		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
		UpdateMode(currentMode);
	}

	private void UpdateMode(int setMode)
	{
	}
}
