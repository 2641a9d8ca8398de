/*
 * The game-complete screen: it counts a score up to 99, switches the save data into master mode,
 * and offers restart, rating, email and master-mode actions. ShowNow reads MASTERMODE before
 * setting it to 1, so the first completion shows the normal layout with the master button, and
 * later completions show email and close instead. Awake binds the first element of each widget
 * array and finds the GameLogic that the reset and speed calls use. clickBlock keeps ResetGame
 * from acting until ShowNow has finished its timed steps.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;

public class ScreenComplete : MonoBehaviour, IScreens {
	private UILabel _txtScore;
	private UILabel _txtInfo;
	private UIWidget _bgScore;
	private UIWidget _btnMaster;

	public GameObject widgetDefault;
	public GameObject widgetTV;
	
	public UIWidget _btnClose;
	public UIWidget _btnRestart;
	public UIWidget _btnEmail;
	public UIWidget _btnRate;

	public UIGrid _grid;

	public UILabel[] txtScore;
	public UILabel[] txtInfo;
	public UIWidget[] bgScore;
	public UIWidget[] btnMaster;

	protected bool inTransition = false;
	protected bool outTransition = false;
	protected bool clickBlock = false;
	protected int _screenIndex = 0;
	
	protected GameLogic logic;

	// screen interface
	public bool InTransition() { return inTransition; }
	public bool OutTransition() { return outTransition; }
	public bool IsActive() { return gameObject.activeInHierarchy; }

	void Awake () {
		logic = FindObjectOfType (typeof(GameLogic)) as GameLogic;
		// Only element 0 of each array is used, and widgetDefault is the layout activated here.
		_txtScore = txtScore[0];
		_txtInfo = txtInfo[0];
		_bgScore = bgScore[0];
		_btnMaster = btnMaster [0];

		widgetDefault.SetActive (true);
		widgetTV.SetActive (false);
	}

	public void Show() {
		gameObject.SetActive (true);
		_screenIndex = 0;
		StartCoroutine (ShowNow());
	}
	protected virtual IEnumerator ShowNow () {
		inTransition = true;
		clickBlock = true;
		// Set while this screen is shown.
		logic.skipNextBackgroundPlate = true;

		// Reads the mode from before this completion; MASTERMODE is forced to 1 further down.
		if (PlayerPrefs.GetInt ("MASTERMODE", 0) == 0) {

			PlayerPrefs.SetInt ("SCORE_TOP", 99);
			_txtInfo.text = I2.Loc.LocalizationManager.GetTermTranslation ("score_complete");

			_btnMaster.gameObject.SetActive(true);
			if (_btnEmail != null) _btnEmail.gameObject.SetActive (false);
			if (_btnRate != null) _btnRate.gameObject.SetActive (true);
			if (_btnClose != null) _btnClose.gameObject.SetActive (false);

		} else {

			PlayerPrefs.SetInt ("SCORE_TOP_MASTER", 99);
			_txtInfo.text = I2.Loc.LocalizationManager.GetTermTranslation ("score_complete_master");
			
			_btnMaster.gameObject.SetActive(false);
			if (_btnEmail != null) _btnEmail.gameObject.SetActive (true);
			if (_btnRate != null) _btnRate.gameObject.SetActive (true);
			if (_btnClose != null) _btnClose.gameObject.SetActive (true);
		}

		// Repositions the grid after buttons are toggled, so that hidden buttons leave no gaps.
		if (_grid != null) _grid.Reposition ();

		yield return new WaitForSeconds(2);
		
		// iTween calls updateNumbers1 by its string name on every step, so renaming that method
		// would stop the count-up from 0 to 99 over one second after a 0.3 s delay.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 99f, "time", 1f, "delay", 0.3f, "onupdate", "updateNumbers1"));

		_txtScore.FadeIn(0.5f);
		_txtInfo.FadeIn(0.5f, 0);
		_bgScore.FadeIn(0.5f);

		// Only buttons that are active after the branch above are faded in.
		if (_btnMaster.gameObject.activeInHierarchy) _btnMaster.FadeIn(0.5f, 0.3f);
		if (_btnRestart != null && _btnRestart.gameObject.activeInHierarchy) _btnRestart.FadeIn(0.5f);
		if (_btnEmail != null && _btnEmail.gameObject.activeInHierarchy) _btnEmail.FadeIn(0.5f, 0.3f);
		if (_btnRate != null && _btnRate.gameObject.activeInHierarchy) _btnRate.FadeIn(0.5f, 0.3f);
		
		// Saved after the layout is chosen, so the next completion takes the master branch.
		PlayerPrefs.SetInt ("MASTERMODE", 1);
		PlayerPrefs.SetInt ("SCORE_CURRENT", 0);

		logic.rocketMoveSpeedDefault = MasterIndexUtil.GameSpeed ();

		AchievementLogic.Instance.reportAchievement (0, "master_0");

		yield return new WaitForSeconds (0.5f);

		clickBlock = false;
		inTransition = false;
	}
	void updateNumbers1(float val) {
		// Truncates the tween value, so 42.7 shows as 42.
		int intVal = (int)val;
		_txtScore.text = ""+intVal;
	}
	public void HideFirst () {
		// Widgets are cleared instantly only when HideNow has not already faded them.
		if (!outTransition) {
			_txtScore.FadeOut (0);
			_txtInfo.FadeOut (0);
			_bgScore.FadeOut (0);

			if (_btnMaster.gameObject.activeInHierarchy) _btnMaster.FadeOut (0);
			if (_btnRate != null && _btnRate.gameObject.activeInHierarchy) _btnRate.FadeOut (0);
			if (_btnRestart != null && _btnRestart.gameObject.activeInHierarchy) _btnRestart.FadeOut (0);
			if (_btnEmail != null && _btnEmail.gameObject.activeInHierarchy) _btnEmail.FadeOut (0);
			if (_btnRate != null && _btnRate.gameObject.activeInHierarchy) _btnRate.FadeOut (0);
		}
		
		outTransition = false;
		
		gameObject.SetActive (false);
	}
	public void Hide () {
		StartCoroutine (HideNow());
	}
	protected virtual IEnumerator HideNow () {
		outTransition = true;
		clickBlock = true;

		float speed = 0.4f;
		
		_txtScore.FadeOut(speed);
		_txtInfo.FadeOut(speed);
		_bgScore.FadeOut(speed);

		if (_btnMaster.gameObject.activeInHierarchy) _btnMaster.FadeOut (speed);
		if (_btnRestart != null && _btnRestart.gameObject.activeInHierarchy) _btnRestart.FadeOut (speed);
		if (_btnEmail != null && _btnEmail.gameObject.activeInHierarchy) _btnEmail.FadeOut (speed);
		if (_btnRate != null && _btnRate.gameObject.activeInHierarchy) _btnRate.FadeOut (speed);

		// Waits 0.1 s longer than the 0.4 s fades before the object is deactivated.
		yield return new WaitForSeconds(speed + 0.1f);

		HideFirst ();
	}
	public int ScreenIndex() { return _screenIndex; }

	private void OnTVTrigger(TVInput.TVInputActions key) {
		// Only a Tap action is handled, and it starts master mode.
		if (key == TVInput.TVInputActions.Tap) {
			Mastermode ();
		}
	}
	
	public void ResetGame () {
		if (clickBlock) return;
		// Set at once so that repeated clicks cannot reset the game twice.
		clickBlock = true;

		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
		
		// PlayerPrefs.DeleteAll wipes every key, so the purchase flag is saved first and written
		// back afterwards, and MASTERMODE is set to 1 again.
		bool hasUnlocked = PurchaseLogicNew.Instance.HasUnlocked;
		PlayerPrefs.DeleteAll ();
		PurchaseLogicNew.Instance.HasUnlocked = hasUnlocked;
		PlayerPrefs.SetInt ("MASTERMODE", 1);
		logic.ResetGame (false);
	}

	public void FacebookShare () {
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
	}

	public void RateApp () {
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);

		NPBinding.Utility.RateMyApp.AskForReviewNow ();
	}

	public void Email () {
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);



		string to = I2.Loc.LocalizationManager.GetTermTranslation("email_complete_to");
		string subject = I2.Loc.LocalizationManager.GetTermTranslation("email_complete_subject");
		string body = I2.Loc.LocalizationManager.GetTermTranslation("email_complete_message");



		// If no mail service is available, the method does nothing beyond the click sound.
		if (NPBinding.Sharing.IsMailServiceAvailable())
		{
			var _composer			    = new MailShareComposer();
			_composer.ToRecipients      = new string[] {to};
			_composer.Subject		    = subject;
			_composer.Body			    = body;
			
			// Show mail composer
			NPBinding.Sharing.ShowView(_composer, FinishedSharing);
		}
	}

	/// <summary>
	/// The share result is only logged.
	/// </summary>
	private void FinishedSharing (eShareResult _result)
	{
		Debug.Log("Finished sharing");
		Debug.Log("Share Result = " + _result);
	}

	public void Mastermode (){
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);

		PlayerPrefs.SetInt ("MASTERMODE", 1);
		// Restarts from master index 0 and calls ResetGame with true, whereas ResetGame on this
		// screen passes false.
		MasterIndexUtil.SetIndex (0);
		logic.ResetGame (true);
	}
}
