/*
 * Runs the end-of-round score screen. Show compares the round's rocketHits with the stored best
 * for the current mode and saves any new best. It then counts the numbers up through iTween
 * callbacks and fades in a button set chosen by mode and by allowSave. The flags inTransition,
 * outTransition and clickBlock are set by the ShowNow and HideNow coroutines and by the button
 * handlers, and they gate menu, continue, restart and unlock clicks. Those handlers only change
 * the value ScreenIndex() returns; they never switch screens themselves. Opening the side menu
 * slides this whole object sideways by sideMenuMovePosition, and Hide fades everything out before
 * HideFirst resets and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each public array holds variants of one widget. Awake binds the underscore fields to element 0
/// and activates widgetDefault, so the rest of the class works only through those fields.
/// </summary>
public class ScreenScore : MonoBehaviour, IScreens {
	public ScreenSideMenu bgMenu;
	public GameObject widgetDefault;
	public GameObject widgetTV;
	public GameObject[] startBg;
	public ScreenSideMenu sideMenu;

	public UILabel[] txtScore;
	public UILabel[] txtScoreTop;
	public UILabel[] txtInfo;
	public UILabel[] txtInfoNewBest;
	public UIWidget[] bgScore;
	public UIWidget[] bgScoreNewBest;
	public UIWidget line;

	/// <summary>
	/// Indexes 0 to 3 are used directly, so at least four entries are needed. Normal mode with
	/// continue allowed shows 1 and 2, normal mode without it shows 0, and master mode shows 0 and
	/// 3.
	/// </summary>
	public UIWidget[] btnList;

	public UIWidget btnListVideoIcon;
	public UIWidget btnUnlock;
	public UIWidget[] btnMenu;
	public UILabel[] labelPlayAgain1;
	public UIWidget btnMenuOverlay;

	public UIGrid gridMainButtons;

	public UIWidget[] masterRocketsDefault;
	public UIWidget[] masterRocketsTV;

	/// <summary>
	/// Alpha given to master rockets above the player's current level.
	/// </summary>
	private float inactiveAlpha = 0.25f;

	private UIWidget[] _masterRockets;
	private UIWidget _btnMenu;
	private GameObject _startBg;
	private UILabel _txtScore;
	private UILabel _txtScoreTop;
	private UILabel _txtInfo;
	private UILabel _txtInfoNewBest;
	private UIWidget _bgScore;
	private UIWidget _bgScoreNewBest;
	private ScreenMaster _sm;

	protected bool inTransition = false;
	protected bool outTransition = false;
	/// <summary>
	/// Button handlers and ClickMenu set this flag. ClickMenuComplete, UnlockComplete and ShowNow
	/// clear it, and HideNow sets it for good until the next Show.
	/// </summary>
	protected bool clickBlock = false;

	// save score
	protected bool hasSavedScore = false;
	/// <summary>
	/// ShowNow sets one of these. When no new best was reached, hasSavedScore is set, so
	/// ConnectFacebook loads the leaderboard instead of posting.
	/// </summary>
	protected bool hasBeatScore = false;
	protected bool isButtonContinueEnabled = false;

	protected int _screenIndex = 0;

	protected GameLogic logic;

	/// <summary>
	/// Stays zero or negative. Start computes it and ClickMenu uses it as the local x position
	/// while the menu is open.
	/// </summary>
	private int sideMenuMovePosition = 0;

	/// <summary>
	/// Reset to -1 in ShowNow so that the first tween value of 0 still writes its label.
	/// </summary>
	private int updateNumbersCounter1 = 0;
	private int updateNumbersCounter2 = 0;

	/// <summary>
	/// 0 selects restart and 1 selects continue for TV tap input.
	/// </summary>
	private int indexTVIndex = 0;

	private bool isMenuOpen = false;

	private bool isSaving = false;

	private bool keepHighscoreHidden = false;

	public bool InTransition() {
		return inTransition;
	}

	public bool OutTransition() {
		return outTransition;
	}

	public bool IsActive() {
		return gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Waits one frame before reading widget width and collider size, so Awake has already bound
	/// _startBg and _btnMenu. Example: width 1080 and collider 120 give -1080 + 120 = -960, which
	/// is clamped to -900, so the side menu gets width 900.
	/// </summary>
	IEnumerator Start() {
		yield return null;

		sideMenuMovePosition -= _startBg.GetComponent<UIWidget>().width;
		sideMenuMovePosition += (int)_btnMenu.GetComponent<BoxCollider2D>().size.x;

		if (sideMenuMovePosition < -900) {
			sideMenuMovePosition = -900;
		}
		sideMenu.setWidth(sideMenuMovePosition * -1);

		// update background side menu
		var sideXpos = _startBg.GetComponent<UIWidget>().width / 2f;
		var sideYpos = 960;
		bgMenu.gameObject.transform.localPosition = new Vector3(sideXpos, sideYpos, 0f);
	}

	void Awake() {
		logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
		// FindObjectsOfTypeAll also returns inactive objects. At least one ScreenMaster must
		// exist, or the [0] index throws.
		_sm = Resources.FindObjectsOfTypeAll(typeof(ScreenMaster))[0] as ScreenMaster;


		_startBg = startBg[0];
		_masterRockets = masterRocketsDefault;

		_btnMenu = btnMenu[0];
		_txtScore = txtScore[0];
		_txtScoreTop = txtScoreTop[0];
		_txtInfo = txtInfo[0];
		_txtInfoNewBest = txtInfoNewBest[0];
		_bgScore = bgScore[0];
		_bgScoreNewBest = bgScoreNewBest[0];

		widgetDefault.SetActive(true);
		widgetTV.SetActive(false);

		// Swipe-close events from the background menu go through SwipeMenu, which only toggles
		// when the requested state differs.
		bgMenu.onCloseMenu += SwipeMenu;

		btnMenuOverlay.gameObject.SetActive(false);

		// Each language change picks a new random feedback line in the new language.
		I2.Loc.LocalizationManager.OnLocalizeEvent += SetFeedback;
		I2.Loc.LocalizationManager.OnLocalizeEvent += UpdateTexts;

		if (GameSettings.IsPublicFreeStore) {
			NGUITools.SetActive(btnUnlock.gameObject, false);
		}

		gridMainButtons.Reposition();
	}

	private void SetFeedback() {
		// Random.Range with ints excludes the upper bound, so r is 0 to 4. Values 0 and 1 show the
		// ads message, and 2 shows the save message, but only while not unlocked. Any other case
		// falls through to a message keyed by the mastery index and a second random 0 to 4, for
		// example "score_feedback_2_3".
		var r = Random.Range(0, 5);

		switch(r) {
		case 0:
		case 1:
			if (!PurchaseLogicNew.Instance.HasUnlocked) {
				_txtInfo.text = I2.Loc.LocalizationManager.GetTermTranslation("score_feedback_ads");
				return;
			}
			break;
			
		case 2:
			if (allowSave() && !PurchaseLogicNew.Instance.HasUnlocked) {
				_txtInfo.text = I2.Loc.LocalizationManager.GetTermTranslation("score_feedback_save");
				return;
			}
			break;
		}

		var index = MasterIndexUtil.GetIndex(logic.rocketHits);
		var r1 = Random.Range(0, 5);
		_txtInfo.text = I2.Loc.LocalizationManager.GetTermTranslation("score_feedback_" + index + "_" + r1);
	}

	private void UpdateTexts() {
	}

	public void Show() {
		gameObject.SetActive(true);
		// Clears both flags before the coroutine sets one of them again.
		hasSavedScore = false;
		hasBeatScore = false;

		_screenIndex = (int)global::ScreenIndex.Score;
		StartCoroutine(ShowNow());
	}

	protected virtual IEnumerator ShowNow() {
		inTransition = true;
		clickBlock = false;

		int scoreTop = 0;
		if (PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
			scoreTop = PlayerPrefs.GetInt("SCORE_TOP", 0);
		} else {
			scoreTop = PlayerPrefs.GetInt("SCORE_TOP_MASTER", 0);
		}

		// Only a strictly greater score counts as a new best, so a tie is not saved. Example:
		// stored best 12 and 15 hits store 15 under the current mode's key.
		if (logic.rocketHits > scoreTop) {
			scoreTop = logic.rocketHits;
			hasBeatScore = true;

			if (PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
				PlayerPrefs.SetInt("SCORE_TOP", logic.rocketHits);
			} else {
				PlayerPrefs.SetInt("SCORE_TOP_MASTER", logic.rocketHits);
			}
		} else {
			hasSavedScore = true;
		}

		// In the new-best branch only the current score counts up, so this label stays at "0".
		_txtScoreTop.text = "0";
		_txtInfo.text = string.Empty;
		
		SetFeedback();
		UpdateTexts();

		NGUITools.SetActive(btnUnlock.gameObject, !PurchaseLogicNew.Instance.HasUnlocked);
		NGUITools.SetActive(btnListVideoIcon.gameObject, !PurchaseLogicNew.Instance.HasUnlocked);
		// The delay is 0.2 s either way. Only locked players get an ad first.
		float delay = 0f;

		if (PurchaseLogicNew.Instance.HasUnlocked) {
			delay = 0.2f;
		}
		else {
			AdLogic.Instance.ShowAd();
			delay = 0.2f;
		}

		yield return new WaitForSeconds(delay);

		updateNumbersCounter1 = updateNumbersCounter2 = -1;
		if (hasBeatScore) {
			_txtScore.FadeIn(0.3f, 0f);
			_bgScoreNewBest.FadeIn(0.3f, 0f);
			_txtInfoNewBest.FadeIn(0.3f, 0.3f);

			// iTween calls updateNumbers1 by name, counting from 0 to rocketHits over 0.6 s after
			// a 0.3 s delay.
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0f, "to", (float)logic.rocketHits, "time", 0.6f, "delay", 0.3f, "onupdate", "updateNumbers1"
			));
		} else {
			_txtScore.FadeIn(0.5f, 0f);
			_bgScore.FadeIn(0.5f, 0f);
			_txtInfo.FadeIn(0.5f, 0.5f);

			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0f, "to", (float)logic.rocketHits, "time", 0.6f, "delay", 0.3f, "onupdate", "updateNumbers1"
			));
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0f, "to", (float)scoreTop, "time", 0.6f, "delay", 0.5f, "onupdate", "updateNumbers2"
			));
		}

		if (PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
			foreach (var item in _masterRockets) {
				item.gameObject.SetActive(false);
			}
		} else {
			// Rockets at index currentLevel and below fade in fully and report the achievement
			// "master_i". Higher ones fade to inactiveAlpha. The fades are staggered by 0.1 s per
			// index; with level 2, rockets 0 to 2 are full and rocket 3 dims starting at 0.3 s.
			int i = 0;
			int currentLevel = MasterIndexUtil.GetIndex();
			foreach (var item in _masterRockets) {
				item.gameObject.SetActive(true);
				item.alpha = 0f;
				if (i <= currentLevel) {
					AchievementLogic.Instance.reportAchievement(i, "master_" + i);
					item.FadeIn(0.4f, 0.1f*i);
				} else {
					item.FadeTo(inactiveAlpha, 0.4f, 0.1f*i);
				}
				i++;
			}
		}

		yield return new WaitForSeconds(0.3f);

		line.FadeIn(0.3f, 0f);

		if (PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
			
			// Caches the result so PlayContinue and the TV d-pad can check it later without
			// recomputing.
			isButtonContinueEnabled = allowSave();
			if (isButtonContinueEnabled) {
				NGUITools.SetActive(btnList[0].gameObject, false);
				NGUITools.SetActive(btnList[1].gameObject, true);
				NGUITools.SetActive(btnList[2].gameObject, true);
				NGUITools.SetActive(btnList[3].gameObject, false);

				btnList[1].FadeIn(0.3f, 0f);
				btnList[2].FadeIn(0.3f, 0f);
			} else {
				NGUITools.SetActive(btnList[0].gameObject, true);
				NGUITools.SetActive(btnList[1].gameObject, false);
				NGUITools.SetActive(btnList[2].gameObject, false);
				NGUITools.SetActive(btnList[3].gameObject, false);

				btnList[0].FadeIn(0.3f, 0f);
			}

		} else {
			isButtonContinueEnabled = true;

			NGUITools.SetActive(btnList[0].gameObject, true);
			NGUITools.SetActive(btnList[1].gameObject, false);
			NGUITools.SetActive(btnList[2].gameObject, false);
			NGUITools.SetActive(btnList[3].gameObject, true);

			btnList[0].FadeIn(0.3f, 0f);
			btnList[3].FadeIn(0.3f, 0f);
		}

		if (!GameSettings.IsPublicFreeStore) {
			if (!PurchaseLogicNew.Instance.HasUnlocked) {
				Debug.Log("fade in unlck");
				btnUnlock.FadeIn(0.3f);
			}
		}

		// Lays the grid out again after the set of active buttons has changed.
		gridMainButtons.Reposition();

		yield return new WaitForSeconds(0.3f);

		_btnMenu.FadeIn(0.3f, 0f);

		// Only from here on do ClickMenu and ClickUnlock accept input.
		clickBlock = false;
		inTransition = false;

		yield return new WaitForSeconds(0.3f);
		ButtonHelper.FixColors(_btnMenu.gameObject);

		// Subscribes once per Show. HideNow removes the handler, so paired Show and Hide calls
		// never stack it.
		gameObject.GetComponent<AndroidBack>().OnTrigger += OnAndroidBackTrigger;
	}

	/// <summary>
	/// Returns false in master mode or when no block is active. Otherwise it is true only if the
	/// block's levelMin exceeds the saved SCORE_CURRENT and the round scored, failed and did not
	/// complete the game. Example: SCORE_CURRENT 10 and levelMin 20 with 23 failed hits gives true.
	/// </summary>
	private bool allowSave() {
		if (PlayerPrefs.GetInt("MASTERMODE", 0) != 0) {
			return false;
		}

		if (logic.blockActive == null) {
			return false;
		}
		// With no default given, a missing key reads as 0.
		int score = PlayerPrefs.GetInt("SCORE_CURRENT");
		int save = logic.blockActive.levelMin;
		bool bigger = (save > score);
		
		return bigger && logic.rocketHits != 0 && logic.failedGame && !logic.CheckGameComplete();
	}

	/// <summary>
	/// The float is truncated, and the label is written only when the integer changes, not on every
	/// tween step.
	/// </summary>
	void updateNumbers1(float val) {
		var i = (int)val;
		if (i != updateNumbersCounter1) {
			updateNumbersCounter1 = i;
			_txtScore.text = string.Empty + i;
		}
	}

	void updateNumbers2(float val) {
		var i = (int)val;
		if (i != updateNumbersCounter2) {
			updateNumbersCounter2 = i;
			_txtScoreTop.text = string.Empty + i;
		}
	}

	/// <summary>
	/// When reached from HideNow, outTransition is true and the fades already ran, so only the
	/// reset and deactivation happen.
	/// </summary>
	public void HideFirst() { // hides the screen and sets states to default, without anim
		_txtScore.text = "0";

		if (!outTransition) {
			_txtInfo.FadeOut(0f, 0f);
			_txtInfoNewBest.FadeOut(0f, 0f);
			_bgScore.FadeOut(0f, 0f);
			_bgScoreNewBest.FadeOut(0f, 0f);
			_btnMenu.FadeOut(0f, 0f);
			line.FadeOut(0f, 0f);
			
			btnList[0].alpha = 0;
			btnList[1].alpha = 0;
			btnList[2].alpha = 0;
			btnList[3].alpha = 0;
			
			btnUnlock.FadeOut(0f, 0f);
			
			foreach (var item in _masterRockets) {
				if (item.gameObject.activeInHierarchy) {
					item.FadeOut(0f, 0f);
				} else {
					item.alpha = 0f;
				}
			}
			
		}

		_screenIndex = (int)global::ScreenIndex.Score;
		outTransition = false;
		gameObject.SetActive(false);
	}

	public void Hide() { // is called from outside, will hide the screen
		StartCoroutine(HideNow());
	}

	protected virtual IEnumerator HideNow() {
		// Runs before clickBlock is set below, because ClickMenu ignores calls while clickBlock is
		// true.
		if (isMenuOpen) {
			ClickMenu();
		}

		outTransition = true;
		clickBlock = true;

		gameObject.GetComponent<AndroidBack>().OnTrigger -= OnAndroidBackTrigger;

		if (!PurchaseLogicNew.Instance.HasUnlocked) {
			AdLogic.Instance.HideAd();
		}

		// Stops any coroutine named DoFade on the unlock button before it is faded out.
		btnUnlock.StopCoroutine("DoFade");

		float fadetime = 0.4f;
		_txtInfo.FadeOut(fadetime, 0f);
		_txtInfoNewBest.FadeOut(fadetime, 0f);
		_bgScore.FadeOut(fadetime, 0f);
		_bgScoreNewBest.FadeOut(fadetime, 0f);
		_btnMenu.FadeOut(fadetime, 0f);
		line.FadeOut(fadetime, 0f);

		// Inactive buttons get alpha 0 directly instead of a fade.
		if (btnList[0].gameObject.activeInHierarchy) {
			btnList[0].FadeOut(fadetime, 0f);
		} else {
			btnList[0].alpha = 0f;
		}
		if (btnList[1].gameObject.activeInHierarchy) {
			btnList[1].FadeOut(fadetime, 0f);
		} else {
			btnList[1].alpha = 0f;
		}
		if (btnList[2].gameObject.activeInHierarchy) {
			btnList[2].FadeOut(fadetime, 0f);
		} else {
			btnList[2].alpha = 0f;
		}
		if (btnList[3].gameObject.activeInHierarchy) {
			btnList[3].FadeOut(fadetime, 0f);
		} else {
			btnList[3].alpha = 0f;
		}
		if (!PurchaseLogicNew.Instance.HasUnlocked) {
			btnUnlock.FadeOut(0f, 0f);
		}

		foreach (var item in _masterRockets) {
			if (item.gameObject.activeSelf) {
				item.FadeOut(fadetime, 0f);
			}
		}

		// Waits out the 0.4 s fades plus 0.1 s before the instant reset in HideFirst.
		yield return new WaitForSeconds(fadetime+0.1f);

		if (!GameSettings.Instance.GameAdContinue) {
			GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			logic.HideAD();
		}

		HideFirst();
	}

	public int ScreenIndex() {
		return _screenIndex;
	}

	public void SwipeMenu(bool doClose) {
		if (doClose && isMenuOpen) {
			ClickMenu();
		} else if (!doClose && !isMenuOpen) {
			ClickMenu();
		}
	}

	/// <summary>
	/// Ignored during the show transition or while another action or slide is running. Opening
	/// hides the ad, raises the overlay to depth 100 and slides to sideMenuMovePosition. Closing
	/// shows the ad again, drops the overlay to depth -10 and slides back to 0.
	/// </summary>
	public void ClickMenu() {
		if (inTransition || clickBlock) {
			return;
		}

		clickBlock = true;

		int pos_MOVE_TO = 0;
		if (isMenuOpen) {
			// menu close
			if (!PurchaseLogicNew.Instance.HasUnlocked) {
				AdLogic.Instance.ShowAd();
			}
			
			pos_MOVE_TO = 0;
			isMenuOpen = false;

			btnMenuOverlay.depth = -10;

			bgMenu.MenuDisable();
        } else {
			// menu open
			if (!PurchaseLogicNew.Instance.HasUnlocked) {
				AdLogic.Instance.HideAd();
			}
			
			pos_MOVE_TO = sideMenuMovePosition; // side menu is moved outside camera 

			isMenuOpen = true;
			btnMenuOverlay.depth = 100;
			btnMenuOverlay.gameObject.SetActive(true);
			StartCoroutine(bgMenu.BeforeOpen());
			bgMenu.MenuEnable();
		}

		iTween.MoveTo(gameObject, iTween.Hash(
			"islocal", true,
			"x", pos_MOVE_TO,
			"time", 0.5f,
			"easetype", "easeInOutQuad",
			"oncomplete", "ClickMenuComplete", "oncompletetarget", gameObject
		));
	}

	/// <summary>
	/// iTween calls this through oncomplete. The overlay is deactivated only after the close slide,
	/// so it covers the screen during the whole slide.
	/// </summary>
	private void ClickMenuComplete() {
		clickBlock = false;
		if (!isMenuOpen) {
			btnMenuOverlay.gameObject.SetActive(false);
		}
	}

	public void ClickMenuClose() {
		if (isMenuOpen) {
			ClickMenu();
		}
	}

	public void ClickShowMastermode() {
		GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
		logic.ShowMaster();
	}

	// will continue the game where left off
	public void PlayContinue() {
		// Unlocked players continue at once. Otherwise the Unlocker screen is requested and
		// clickBlock stays set.
		if (clickBlock || !isButtonContinueEnabled) {
			return;
		}

		clickBlock = true;
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);

		if (PurchaseLogicNew.Instance.HasUnlocked) {
			PlayContinueComplete();
		} else {
			_screenIndex = (int)global::ScreenIndex.Unlocker;
		}
	}

	void PlayContinueComplete() {
		if (GameSettings.IAPDebugModeMaster || PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
			Debug.Log("Save progress; " + logic.blockActive.levelMin);
			// Also writes SCORE_CURRENT, so allowSave becomes false for the same block afterwards
			// because levelMin no longer exceeds it.
			logic.rocketHits = logic.blockActive.levelMin; // start at previous level number
			PlayerPrefs.SetInt("SCORE_CURRENT", logic.blockActive.levelMin);
		}
		_screenIndex = (int)global::ScreenIndex.Game;
	}

	public void PlayRestart() {
		if (clickBlock) {
			return;
		}

		// Counted before clickBlock is set, so a blocked click does not count as a replay.
		logic.numOfReplays++;

		clickBlock = true;
		_screenIndex = (int)global::ScreenIndex.Restart;

		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.gameSuccess, SoundEffectChannels.Game, 0.2f);
	}

	public void ClickUnlock() {
		if (inTransition || clickBlock || PurchaseLogicNew.Instance.HasUnlocked) {
			return;
		}
		clickBlock = true;

		// Subscribes before starting the purchase. UnlockComplete removes itself on both success
		// and failure and clears clickBlock.
		PurchaseLogicNew.storeUnlockUpdateEvent += UnlockComplete;

		PurchaseLogicNew.Instance.PurchaseUnlockAds();
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
	}

	void UnlockComplete(bool success, bool skipLogs) {
		clickBlock = false;
		PurchaseLogicNew.storeUnlockUpdateEvent -= UnlockComplete;
		if (success) {
			btnUnlock.FadeOut(0.3f, 0f);
			if (btnListVideoIcon.isActiveAndEnabled) {
				btnListVideoIcon.FadeOut(0.3f, 0f);
			}

			AdLogic.Instance.HideAd();

			UpdateTexts();

		}
	}

	public void ConnectFacebook() {
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
		// After a successful post, or when no new best was reached, it only reloads the
		// leaderboard.
		if (hasSavedScore) {
			LoadScore();
		} else {
			SaveScore();
		}
	}

	private void DrawScoreList(List<SocialLogicHighscoreItem> list) {
	}

	private void LoadScore(bool keepHighscoreHiddenOnce = false) {
		keepHighscoreHidden = keepHighscoreHiddenOnce;

		Debug.Log("load new leaderboard");
		LeaderboardShow(true);
		
		SocialLogic.Instance.LoadScore();
	}

	private void SaveScore() {
		Debug.Log("save score, has: " + hasSavedScore + ", isSaving: " + isSaving);
		if (hasSavedScore || isSaving) {
			return;
		}

		LeaderboardShow(true);
		keepHighscoreHidden = false;
		isSaving = true;

		int score = logic.rocketHits;
		// Master mode scores are shifted by 1000, for example 37 is posted as 1037.
		if (PlayerPrefs.GetInt("MASTERMODE", 0) == 1) {
			// offset for mastermode highscores
			score += 1000;
		}

		SocialLogic.Instance.PostScore(score);
	}

	/// <summary>
	/// A successful post sets hasSavedScore and then loads the leaderboard. A failure clears it so
	/// a later ConnectFacebook posts again.
	/// </summary>
	private void ScoreSaved(bool success) {
		Debug.Log("score is saved: " + success);
		isSaving = false;

		if (success) {
			hasSavedScore = true;
			LoadScore();
			
		} else {
			hasSavedScore = false;
			LeaderboardHide();
		}
	}

	private void LeaderboardShow(bool isLoading) {
	}

	private void LeaderboardHide() {
	}

	private void LeaderboardDisplay(bool userLoggedIn) {
		if (!userLoggedIn) {
			LeaderboardHide();
		}
	}

	/// <summary>
	/// Does nothing while the ScreenMaster is active. Otherwise back closes an open menu, or resets
	/// the game when the menu is closed.
	/// </summary>
	private void OnAndroidBackTrigger() {
		if (_sm.IsActive()) {
			return;
		}

        if (isMenuOpen) {
            SwipeMenu(true);
        } else {
			GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			logic.ResetGame(false);
        }
	}

	/// <summary>
	/// Menu toggles the side menu, and Tap acts on indexTVIndex only while the menu is closed. The
	/// d-pad moves the selection only when continuing is allowed, so without it Tap always
	/// restarts.
	/// </summary>
	private void OnTVTrigger(TVInput.TVInputActions key) {
		if (_sm.IsActive()) {
			return;
		}

		if (key == TVInput.TVInputActions.Menu) {
			if (isMenuOpen) {
				SwipeMenu(true);
			} else {
				SwipeMenu(false);
			}
		} else if (key == TVInput.TVInputActions.Tap) {
			if (!isMenuOpen) {
				if (indexTVIndex == 0) {
					PlayRestart();
				} else if (indexTVIndex == 1) {
					PlayContinue();
				}
			}
		} else if (key == TVInput.TVInputActions.dPadUp || key == TVInput.TVInputActions.dPadLeft) {
			if (!isMenuOpen && isButtonContinueEnabled) {
				indexTVIndex = 0;
				UpdateTVSelected();
			}
		} else if (key == TVInput.TVInputActions.dPadDown || key == TVInput.TVInputActions.dPadRight) {
			if (!isMenuOpen && isButtonContinueEnabled) {
				indexTVIndex = 1;
				UpdateTVSelected();
			}
		}
	}

	private void UpdateTVSelected() {
		Vector3 onSelected = new Vector3(1f, 1f, 1f);
		Vector3 onNotSelected = new Vector3(1.2f, 1.2f, 1.2f);

		Debug.Log("UpdateTVSelected: " + indexTVIndex);
	}
}
