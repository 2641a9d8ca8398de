/*
 * Exercises the menus and side systems reached from the home and score screens: the side menu's
 * opening, swipe and back-key closing, language, clearing progress, sound toggles, the completion
 * and master-mode screens, privacy toggles, the debug panel, the text command interface, native TV
 * and push messages and the review prompt. Most tests start from GameHarness.Saved prefs, open the
 * menu with ClickMenu and then Run(0.6f) so its slide finishes before its buttons are used. Host
 * fakes input and records log lines, quit requests, touches and GUI controls, and results are read
 * back from PlayerPrefs, widgets, UI.OpenDialog and the log.
 */
using System;
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>Side menu, completion and master mode, privacy, back key, debug panel and native messages.</summary>
public class MenuTests
{
	/// <summary>
	/// Presses Escape and then waits 0.6 s, the same settle time these tests give a menu slide.
	/// </summary>
	static void Back(GameHarness game) { Host.PressKey(KeyCode.Escape); game.Run(0.6f); }

	// A swipe at y 800: the touch begins in one frame and ends after the given time.
	static void Swipe(GameHarness game, float fromX, float toX, float seconds = 1 / 60f)
	{
		// Both touches sit at y 800, so only the horizontal distance and the time between Began
		// and Ended vary; the end is queued only after Run has spent the given hold time, which
		// defaults to one 60 fps frame.
		Host.QueueTouches(new Touch(new Vector2(fromX, 800), TouchPhase.Began));
		game.Run(seconds);
		game.Do(() => Host.QueueTouches(new Touch(new Vector2(toX, 800), TouchPhase.Ended)));
		game.Run(0.6f);
	}

	/// <summary>
	/// Reads a radio-style indicator through its child sprite name, g_home-radio-on or
	/// g_home-radio-off.
	/// </summary>
	static string Radio(UIWidget button) => button.GetComponentInChildren<UISprite>().spriteName;

	[Fact]
	public void SideMenu_ButtonOpens_SwipeAndBackClose_BackOnHomeQuits()
	{
		using var game = new GameHarness(GameHarness.Saved());
		ScreenHome home = game.Home();
		ScreenSideMenu menu = home.sideMenu;
		game.Do(home.ClickMenu);
		game.Run(0.6f);
		Assert.True(menu.gameObject.activeSelf);
		// A negative x shows the home screen has slid left to make room for the open menu.
		Assert.True(home.transform.localPosition.x < 0);
		Swipe(game, 100, 250); // too short
		Swipe(game, 100, 700, 0.75f); // too slow
		Assert.True(menu.gameObject.activeSelf);
		// A 600-unit swipe within one frame closes the menu, where 150 units, or 600 units spread
		// over 0.75 s, did not; closing slides home back to x 0.
		Swipe(game, 100, 700);
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal(0f, home.transform.localPosition.x);

		game.Do(home.ClickMenu);
		game.Run(0.6f);
		// The first Back only closes the open menu; quitting is requested only by a Back on the
		// bare home screen.
		Back(game);
		Assert.False(menu.gameObject.activeSelf);
		Assert.False(Host.QuitRequested);
		Back(game);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void SideMenu_SwedishChangesTheTexts_ClearProgressAsksThenClearsAllButTheUnlock()
	{
		using var game = new GameHarness(GameHarness.Saved("SCORE_CURRENT\t12", "SCORE_TOP\t30", "UNLOCKED_AD\t1"));
		ScreenHome home = game.Home();
		ScreenSideMenu menu = home.sideMenu;
		game.Do(home.ClickMenu);
		game.Run(0.6f);
		// Choosing Swedish stores LANGUAGE, turns the second of the two language radios on and the
		// first off, and relocalizes the rating prompt's title.
		game.Do(menu.ClickLanguageSE);
		Assert.Equal("Swedish", PlayerPrefs.GetString("LANGUAGE"));
		Assert.Equal(new[] { "g_home-radio-off", "g_home-radio-on" }, menu.btnLanguages.Select(Radio));
		Assert.Equal("Gillar du spelet?", NPBinding.Utility.RateMyApp.m_rateMyAppSettings.Title);

		// Clear progress opens a two-button dialog, and Press(2) is the cancel button, so the
		// saved score stays at 12.
		game.Do(menu.ClickClearProgress);
		Assert.Equal("Rensa framsteg", UI.OpenDialog.Title);
		Assert.Equal(new[] { "Rensa", "Avbryt" }, UI.OpenDialog.Buttons);
		game.Do(() => UI.Press(2));
		Assert.Equal(12, PlayerPrefs.GetInt("SCORE_CURRENT"));

		game.Do(menu.ClickClearProgress);
		// Press(1) confirms: both score keys are deleted while UNLOCKED_AD survives, and after the
		// reset log line the rebuilt home shows 0 and the Swedish tap text, so the language is
		// kept as well.
		game.Do(() => UI.Press(1));
		Assert.False(PlayerPrefs.HasKey("SCORE_CURRENT") || PlayerPrefs.HasKey("SCORE_TOP"));
		Assert.Equal(1, PlayerPrefs.GetInt("UNLOCKED_AD"));
		game.Until(() => game.Logged("reset complete"), 5, "the reset");
		home = game.Home();
		Assert.Equal("0", home.txtScoreSaved[0].GetComponent<UILabel>().text);
		Assert.Equal("Tryck för att spela", home.txtTap[0].GetComponent<UILabel>().text);
	}

	[Fact]
	public void SideMenu_EffectsAndMusicTogglesAreStored_GetInTouchOpensTheLink()
	{
		using var game = new GameHarness(GameHarness.Saved());
		ScreenHome home = game.Home();
		ScreenSideMenu menu = home.sideMenu;
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		game.Do(home.ClickMenu);
		game.Run(0.6f);
		game.Do(() => menu.SoundEffectSwap(false));
		game.Do(() => menu.SoundMusicSwap(false)); // within the click block: ignored
		Assert.True(music.isPlaying);
		// Waiting past the 0.6 s click block lets the same music call take effect.
		game.Run(0.6f);
		game.Do(() => menu.SoundMusicSwap(false));
		// Off is stored as 1 under MUSIC_EFFECTS and MUSIC_SOUND, so both keys record muting
		// rather than playing.
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_EFFECTS"));
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_SOUND"));
		Assert.False(music.isPlaying);
		Assert.Equal("g_home-radio-off", Radio(menu.btnEffects));
		Assert.Equal("g_home-radio-off", Radio(menu.btnMusic));

		// Keeping the log length lets the next check look only at lines written after this point.
		int lines = Host.Log.Count;
		game.Do(menu.ClickGetInTouch);
		Assert.True(game.Logged("Application.OpenURL: " + LocalizationManager.GetTermTranslation("midavik_link")));
		Assert.DoesNotContain("[sound] click", Host.Log.Skip(lines)); // effects are muted

		game.Relaunch(); // the setting is kept and applied
		home = game.Home();
		game.Do(home.ClickMenu);
		game.Run(0.6f);
		Assert.Equal("g_home-radio-off", Radio(home.sideMenu.btnEffects));
		game.Do(home.sideMenu.ClickGetInTouch);
		// The stored muting applies from the launch onward, so the click after the relaunch logs
		// no sound.
		Assert.DoesNotContain("[sound] click", Host.Log);
	}

	[Fact]
	public void Reaching99Hits_ShowsTheCompleteScreen_Top99_MasterModeOn()
	{
		// Starting two hits short of 99, the cleared level brings the count to 99, which ends the
		// game.
		using var game = new GameHarness(GameHarness.Saved("SCORE_CURRENT\t97"));
		game.StartPlaying();
		Assert.Equal(97, game.Logic.rocketHits);
		game.ClearLevel();
		game.Until(() => game.Find<ScreenComplete>() != null, 10, "the complete screen");
		// Four more seconds let the complete screen finish before its labels are read.
		game.Run(4f);
		ScreenComplete complete = game.Find<ScreenComplete>();
		Assert.Contains("GameCompleteState", game.State);
		Assert.Equal("99", complete.txtScore[0].text);
		Assert.Equal(LocalizationManager.GetTermTranslation("score_complete"), complete.txtInfo[0].text);
		// Completion stores 99 as the top score, turns master mode on and resets the saved
		// checkpoint to 0.
		Assert.Equal(99, PlayerPrefs.GetInt("SCORE_TOP"));
		Assert.Equal(1, PlayerPrefs.GetInt("MASTERMODE"));
		Assert.Equal(0, PlayerPrefs.GetInt("SCORE_CURRENT"));
	}

	[Fact]
	public void MasterScreen_ShowsProgress_SwappingModeThenClosingRestartsTheGame()
	{
		using var game = new GameHarness(GameHarness.Saved("MASTERMODE\t1", "MASTER_INDEX\t3"));
		ScreenHome home = game.Home();
		// In master mode the default rocket speed is 1.5 minus 0.08 per master index: index 3
		// gives 1.5 − 0.24 = 1.26, compared to four decimals.
		Assert.Equal(1.5f - 0.08f * 3, game.Logic.rocketMoveSpeedDefault, 4);
		game.Do(home.ClickMenu);
		game.Run(0.6f);
		game.Do(home.sideMenu.ClickMastermode);
		ScreenMaster master = game.Find<ScreenMaster>();
		game.Run(2.5f);
		// Twenty rocket icons, two per index step: with index 3, icons 0 to 7 (i / 2 ≤ 3) are at
		// full alpha and the rest at 0.4, with each alpha rounded to three places before
		// comparing.
		Assert.Equal(Enumerable.Range(0, 20).Select(i => i / 2 <= 3 ? 1f : 0.4f), master.masterRocketsDefault.Select(w => (float)Math.Round(w.alpha, 3)));

		// Swapping turns master mode off at once; closing then resets to home with the normal
		// speed of 1.5 and the arrow sprite for index 0.
		game.Do(master.ClickSwapMode);
		Assert.Equal(0, PlayerPrefs.GetInt("MASTERMODE"));
		game.Do(master.ClickClose);
		game.Until(() => game.Logged("reset complete"), 5, "the reset");
		home = game.Home();
		Assert.False(master.IsActive() || master.OutTransition());
		Assert.Equal(1.5f, game.Logic.rocketMoveSpeedDefault);
		Assert.Equal("g_home-arrow-0", home.imgArrow[0].GetComponentInChildren<UISprite>().spriteName);
	}

	[Fact]
	public void MasterPlay_UsesTheIndexSpeedAndSprites_AndItsOwnTopScore()
	{
		// Normal and master play keep separate tops, 50 under SCORE_TOP and 5 under
		// SCORE_TOP_MASTER.
		using var game = new GameHarness(GameHarness.Saved("MASTERMODE\t1", "MASTER_INDEX\t2", "SCORE_TOP\t50", "SCORE_TOP_MASTER\t5"));
		game.Home();
		Assert.Equal(1.5f - 0.08f * 2, game.Logic.rocketMoveSpeedDefault, 4);
		game.Logic.rocketDebugLevel = 30; // the inspector's preset level
		game.StartPlaying();
		// Master play starts from the preset level of 30 hits rather than from a saved checkpoint.
		Assert.Equal(30, game.Logic.rocketHits);
		game.ClearLevel();
		game.Until(() => game.State.Contains("GamePlayState") && game.Logic.rocketList.Contains(game.Logic.activeRocket), 10, "the next level");
		// Clearing the level from 30 hits raises the master index from 2 to 3, and the new rocket
		// uses the index-3 ship sprites.
		Assert.Equal(3, MasterIndexUtil.GetIndex());
		Assert.StartsWith("g_game-rocket-3-", game.Active.shipActiveSprite.spriteName);
		int hits = game.Logic.rocketHits;

		game.Miss();
		ScreenScore score = game.ScoreScreen();
		game.Run(1f);
		// The miss stores the reached hits as the new master top, while the normal top of 50 is
		// left as it was.
		Assert.Equal(hits, PlayerPrefs.GetInt("SCORE_TOP_MASTER"));
		Assert.Equal(50, PlayerPrefs.GetInt("SCORE_TOP"));
		Assert.Equal(hits.ToString(), score.txtScore[0].text);
		string shown = Program.Show(); // a new best: no Best label, and the closed side menu out of view
		Assert.Contains("NEW BEST!", shown);
		Assert.DoesNotContain("  Best:", shown);
		Assert.DoesNotContain("Privacy", shown);
	}

	[Fact]
	public void PrivacySettings_BothTogglesFlipAndAreStored_TheAdSdkIsToldOfConsent()
	{
		using var game = new GameHarness(GameHarness.Saved());
		ScreenHome home = game.Home();
		var gdpr = game.Any<GDPRManagerScript>();
		game.Do(home.ClickMenu);
		game.Run(0.6f);
		// The privacy page opens with both toggles showing on.
		game.Do(gdpr.openPrivacySettingsFromSideMenu);
		Assert.True(gdpr.PrivacySetting.activeSelf);
		Assert.True(gdpr.On1.activeSelf && gdpr.On2.activeSelf);

		// One call to each set method turns both toggles off: the keys store 0, the ad SDK is told
		// consent is withdrawn, and every Off object, the Score variants included, is shown while
		// every On object is hidden.
		game.Do(gdpr.setAnalyticsAllowed);
		game.Do(gdpr.setGDPRConsent);
		Assert.Equal(0, PlayerPrefs.GetInt("AnalyticsAllowed"));
		Assert.Equal(0, PlayerPrefs.GetInt("GDPRConsent"));
		Assert.False(Tapdaq.AdManager.ConsentGiven);
		Assert.True(gdpr.Off1.activeSelf && gdpr.Off1Score.activeSelf && gdpr.Off2.activeSelf && gdpr.Off2Score.activeSelf);
		Assert.False(gdpr.On1.activeSelf || gdpr.On1Score.activeSelf || gdpr.On2.activeSelf || gdpr.On2Score.activeSelf);

		// A second call to each flips both back to 1 and gives consent again.
		game.Do(gdpr.setAnalyticsAllowed);
		game.Do(gdpr.setGDPRConsent);
		Assert.Equal(1, PlayerPrefs.GetInt("AnalyticsAllowed"));
		Assert.Equal(1, PlayerPrefs.GetInt("GDPRConsent"));
		Assert.True(Tapdaq.AdManager.ConsentGiven);
		Assert.True(gdpr.On1Score.activeSelf && gdpr.On2Score.activeSelf);
	}

	[Fact]
	public void ScoreScreen_LeftSwipeOpensTheMenu_BackClosesIt_ThenRestarts()
	{
		using var game = new GameHarness(GameHarness.Saved("SCORE_CURRENT\t5"));
		game.StartPlaying();
		game.Miss();
		ScreenScore score = game.ScoreScreen();
		game.Run(1f);
		// A right-to-left swipe on the score screen opens its menu overlay and slides the screen
		// left.
		Swipe(game, 700, 100);
		Assert.True(score.btnMenuOverlay.gameObject.activeSelf);
		Assert.True(score.transform.localPosition.x < 0);
		// The first Back closes only the overlay and leaves the score screen up; the second leaves
		// it and resets the game to home.
		Back(game);
		Assert.False(score.btnMenuOverlay.gameObject.activeSelf);
		Assert.True(score.IsActive());
		Back(game);
		game.Until(() => game.Logged("reset complete"), 5, "the reset");
		game.Home();
		Assert.False(score.IsActive());
	}

	[Fact]
	public void DebugPanel_SetValueStoresTheBlockStartAndRestartsThere_ClearAllDataClears()
	{
		using var game = new GameHarness(GameHarness.Saved());
		game.Home();
		// The debug panel is drawn only while show is set.
		game.Find<TmpDebugRocketStart>().show = true;
		Host.SetGuiSlider(25);
		game.Do(() => Host.PressGuiButton("Set value"));
		Assert.Equal(20, PlayerPrefs.GetInt("SCORE_CURRENT")); // the 20-29 blocks' levelMin
		// Index 2 follows from the 20 stored hits, counted in tens.
		Assert.Equal(2, MasterIndexUtil.GetIndex());
		Assert.False(game.Find<TmpDebugRocketStart>().show); // scene 0 was loaded again
		// Play then starts at 20 hits, inside a block whose range begins at 20.
		game.StartPlaying();
		Assert.Equal(20, game.Logic.rocketHits);
		Assert.Equal(20, game.Logic.blockActive.levelMin);

		game.Find<TmpDebugRocketStart>().show = true;
		// Clear all data removes every stored key, the consent keys included.
		game.Do(() => Host.PressGuiButton("Clear all data"));
		Assert.False(PlayerPrefs.HasKey("SCORE_CURRENT") || PlayerPrefs.HasKey("GDPRConsent"));
	}

	[Fact]
	public void Start_PressTapsOnlyActiveButtons_NoCommandUnlocksTheGame()
	{
		using var game = new GameHarness(GameHarness.Saved());
		ScreenHome home = game.Home();
		// None of these commands succeeds: each answer starts with ! or, for the send, with ?, and
		// UNLOCKED_AD stays absent.
		Assert.StartsWith("!", Program.Run("press ScreenHome.DebugUnlockAds"));
		Assert.StartsWith("!", Program.Run("press PurchaseLogicNew.set_HasUnlocked true"));
		Assert.StartsWith("?", Program.Run("send PurchaseLogic AwardPremiumItems"));
		Assert.StartsWith("!", Program.Run("press ScreenSideMenu.ClickReview")); // the menu is closed
		Assert.False(PlayerPrefs.HasKey("UNLOCKED_AD"));

		game.Do(home.ClickMenu);
		game.Run(0.6f);
		// With the menu open, the same press form works, returns an empty string and stores
		// effects as muted.
		Assert.Equal("", Program.Run("press ScreenSideMenu.SoundEffectSwap false"));
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_EFFECTS"));
	}

	[Fact]
	public void NativeMessages_TvKeysStartLaunchPauseAndResume_PushLogsTheWholeText()
	{
		using var game = new GameHarness(GameHarness.Saved());
		game.Home();
		// Waits 3.5 s on the home screen before the first TV key.
		game.Run(3.5f);
		Program.Run("tv Tap");
		game.Until(() => game.State.Contains("GamePlayState") && game.Active != null, 10, "play");
		game.Run(1.5f);
		// The TV Menu key toggles pause: the first press opens the pause screen and the second
		// closes it.
		Program.Run("tv Menu");
		game.Run(1f);
		Assert.NotNull(game.Find<ScreenPause>());
		Program.Run("tv Menu");
		game.Run(1f);
		Assert.Null(game.Find<ScreenPause>());
		// A TV Tap releases the active rocket once that rocket takes taps.
		game.Until(() => game.Active.isInteractionEnabled, 5, "a rocket that takes taps");
		Program.Run("tv Tap");
		Assert.True(game.Active.isReleased);

		// Everything after the method name, spaces included, is passed as the push text.
		Program.Run("push OnGCMLastMessageSuccess Rockets are waiting");
		Assert.True(game.Logged("Push Message is Here: Rockets are waiting"));
	}

	[Fact]
	public void ReviewPrompt_AsksTenSecondsAfterTheWarmups_UntilRatedOrRefused_TheReviewButtonAlwaysAsks()
	{
		using var game = new GameHarness(GameHarness.Saved());
		// Each relaunch waits for the warmups and then 10.2 s, just past the prompt's delay.
		void Launch() { game.Until(() => game.State != "None", 5, "the warmups"); game.Run(10.2f); }
		game.Until(() => game.State != "None", 5, "the warmups");
		// At 9.8 s after the warmups no dialog is open, and by 10.2 s the review prompt is.
		game.Run(9.8f);
		Assert.Null(UI.OpenDialog);
		game.Run(0.4f);
		Assert.Equal(LocalizationManager.GetTermTranslation("review_title"), UI.OpenDialog.Title);
		// The buttons are the localized now, remind and never terms, in that order.
		Assert.Equal(new[] { "review_button_now", "review_button_remind", "review_button_never" }.Select(LocalizationManager.GetTermTranslation), UI.OpenDialog.Buttons);
		game.Do(() => UI.Press(2)); // remind me later
		game.Relaunch();
		Launch();
		Assert.NotNull(UI.OpenDialog);
		game.Do(() => UI.Press(3)); // don't ask
		game.Relaunch();
		Launch();
		Assert.Null(UI.OpenDialog);

		// The side menu's review button still asks after never was chosen; Press(1) rates now and
		// opens the store page, and the next click asks again.
		ScreenHome home = game.Home();
		game.Do(home.ClickMenu);
		game.Run(0.6f);
		game.Do(home.sideMenu.ClickReview);
		game.Do(() => UI.Press(1));
		Assert.True(game.Logged("RateMyApp: opening the app's page in the store"));
		game.Do(home.sideMenu.ClickReview);
		Assert.NotNull(UI.OpenDialog);
	}
}
