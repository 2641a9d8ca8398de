/*
 * Plays full rounds through GameHarness to check multi-rocket launches, the score screen after a
 * miss, restarting from the checkpoint, continuing by purchase or rewarded video, ads after
 * repeated failures, and pausing. The ad SDK's AdManager and the native dialog UI are aliased as
 * Ads and Dialogs, and their counters, banner flag and open dialog are read back after each step.
 * Several tests begin from a saved SCORE_CURRENT, so the chosen level block, and whether the
 * player is past the checkpoint, is known before play starts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Dialogs = VoxelBusters.NativePlugins.UI;
using Ads = Tapdaq.AdManager;

/// <summary>Jobs 4-9 and 11: multi rockets, misses, the score screen, continue, ads, pause, unlock.</summary>
public class PlayTests
{
	// From SCORE_CURRENT 11 clears a level, so the next block (levelMin 12) lies past the checkpoint, and misses there.
	// (The 5-11 blocks have two rockets: the next level's first rocket is not the last active one, see the play-again test.)
	static ScreenScore FailPastTheCheckpoint(GameHarness g)
	{
		g.StartPlaying();
		g.ClearLevel();
		g.Until(() => g.State.Contains("GamePlayState") && g.Active != null, 10, "the next level");
		// Asserting levelMin 12 confirms that the cleared level moved play into the next block
		// before the miss.
		Assert.Equal(12, g.Logic.blockActive.levelMin);
		g.Miss();
		return g.ScoreScreen();
	}

	[Fact]
	public void DoubleOrTriple_OneLaunchReleasesEveryChildAndHitsEveryClusterOfThePoint()
	{
		// Forty saved hits select a triple-rocket block: a parent with three child rockets and one
		// cluster for each child.
		using var game = new GameHarness(GameHarness.Saved("SCORE_CURRENT\t40"));
		game.StartPlaying();
		RocketMultiple triple = Assert.IsType<RocketMultiple>(game.Active);
		Assert.Equal(Rocket.typeRocketDefault.Tripple, triple.rocketType);
		var children = game.Logic.rocketList.Where(r => r.isChild).Cast<Rocket>().ToList();
		var clusters = game.Logic.clusterList.ToList();
		Assert.Equal(3, children.Count);
		Assert.Equal(3, clusters.Count);

		game.AimAndLaunch();
		// A single launch from 40 hits lands all three hits, reaching 43.
		game.Until(() => game.Logic.rocketHits == 43, 3, "three hits");
		Assert.All(children, c => Assert.True(c.isReleased));
		Assert.All(clusters, c => Assert.True(c.isHit));
	}

	[Fact]
	public void Miss_ScoreScreenShowsScoreBestAndFeedback_PlayAgainReplaysFromTheCheckpoint()
	{
		using var game = new GameHarness(GameHarness.Saved("SCORE_CURRENT\t12", "SCORE_TOP\t34"));
		game.StartPlaying();
		game.Miss();
		Assert.True(game.Logic.failedGame);
		ScreenScore score = game.ScoreScreen();
		game.Run(1.5f);
		Assert.Equal("12", score.txtScore[0].text);
		Assert.Equal("34", score.txtScoreTop[0].text);
		// Program.Show returns the on-screen text, where the Best line carries the top score in
		// quotes.
		Assert.Contains("  Best: \"34\"", Program.Show());
		string feedback = score.txtInfo[0].text;
		Assert.NotEmpty(feedback);
		// The feedback must be a translated text, not a raw term key.
		Assert.DoesNotContain("score_feedback", feedback);
		// The banner shows with the score screen and, as checked below, is hidden once play
		// resumes.
		Assert.True(Ads.BannerShowing);

		game.Do(() => score.PlayRestart());
		game.Until(() => game.State.Contains("GamePlayState") && game.Active != null, 10, "play again");
		Assert.False(game.Any<ScreenHome>().IsActive());
		Assert.False(game.Logic.failedGame);
		// Play again restarts from the saved checkpoint of 12 hits, inside the new block's range.
		Assert.Equal(12, game.Logic.rocketHits);
		Assert.InRange(12, game.Logic.blockActive.levelMin, game.Logic.blockActive.levelMax);
		Assert.False(Ads.BannerShowing);
		// The pool hands the missed rocket out again as the first one; GameLogic.activeRocket must still enable it.
		game.Until(() => game.Active.isInteractionEnabled, 2, "the replayed level's first rocket to take taps");
		game.AimAndLaunch(5);
		game.Until(() => game.Logic.rocketHits == 13, 2, "a hit in the replay");
	}

	[Fact]
	public void Continue_WithTheUnlockBought_ReplaysTheBlockAtOnce()
	{
		using var game = new GameHarness(GameHarness.Saved("SCORE_CURRENT\t11"));
		ScreenScore score = FailPastTheCheckpoint(game);
		LevelBlock block = game.Logic.blockActive;
		// Processing a purchase of the unlockad product marks the unlock as bought; Press(1) then
		// dismisses the open dialog.
		PurchaseLogicNew.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("unlockad", "unlockad", ProductType.NonConsumable), new ProductMetadata("$0.99", "x"))));
		Dialogs.Press(1);

		game.Do(() => score.PlayContinue());
		// Continue stores the current 12 hits as the checkpoint and goes straight back to the same
		// block, with no rewarded video and no ad state.
		Assert.Equal(12, PlayerPrefs.GetInt("SCORE_CURRENT"));
		game.Until(() => game.State.Contains("GamePlayState"), 10, "the block again");
		Assert.Same(block, game.Logic.blockActive);
		Assert.Equal(12, game.Logic.rocketHits);
		Assert.Equal(0, Ads.RewardVideosShown);
		Assert.False(game.Logged("ad state enter"));
	}

	[Fact]
	public void Continue_UnlockPurchaseDeclined_ErrorDialogThenRewardedVideoAndAdEndFromTheLevelStart()
	{
		using var game = new GameHarness(GameHarness.Saved("SCORE_CURRENT\t11"));
		ScreenScore score = FailPastTheCheckpoint(game);
		LevelBlock block = game.Logic.blockActive;

		// ClickUnlock ends in a purchase error dialog whose title is translated, while the unlock
		// stays false and its button stays visible.
		game.Do(() => score.ClickUnlock());
		Assert.Equal(I2.Loc.LocalizationManager.GetTermTranslation("purchase_error_title"), Dialogs.OpenDialog.Title);
		Assert.NotEqual("purchase_error_title", Dialogs.OpenDialog.Title);
		Assert.False(PurchaseLogicNew.Instance.HasUnlocked);
		Assert.True(score.btnUnlock.gameObject.activeSelf);
		Dialogs.Press(1);

		// Without the unlock, Continue plays one rewarded video and then the ad-end screen, and
		// only then restarts the same block from 12 hits.
		game.Do(() => score.PlayContinue());
		game.Until(() => game.State.Contains("GameAd"), 3, "the ad");
		game.Until(() => game.State.Contains("GameAdEndState"), 5, "the ad's end");
		Assert.Equal(1, Ads.RewardVideosShown);
		Assert.True(game.Find<ScreenADEnd>().IsActive());
		Assert.Equal(12, PlayerPrefs.GetInt("SCORE_CURRENT"));
		game.Until(() => game.State.Contains("GamePlayState"), 10, "the level's start");
		Assert.Same(block, game.Logic.blockActive);
		Assert.Equal(12, game.Logic.rocketHits);
		Assert.False(PurchaseLogicNew.Instance.HasUnlocked);
	}

	[Fact]
	public void AdBetweenLevels_EveryThirdFailure_OfflineAdCountsDownThenCloses()
	{
		using var game = new GameHarness(GameHarness.Saved("SCORE_CURRENT\t12"));
		game.StartPlaying();
		// The first two failures go straight to the score screen, with no ad between levels.
		for (int failure = 1; failure <= 2; failure++)
		{
			game.AimAndLaunch(); // a hit first, so the missed rocket is not the next level's first (see the play-again test)
			game.Miss();
			ScreenScore score = game.ScoreScreen();
			Assert.Null(game.Find<ScreenAD>());
			game.Do(() => score.PlayRestart());
			game.Until(() => game.State.Contains("GamePlayState") && game.Active != null, 10, "play again");
		}
		Ads.Reset(); // the ad network has no video to give
		game.AimAndLaunch();
		game.Miss();
		// On the third failure the ad state comes before the score screen, and without a video the
		// offline ad is shown.
		game.Until(() => game.Find<ScreenAD>() != null && game.Find<ScreenAD>().adOffline.gameObject.activeSelf, 3, "the offline ad");
		ScreenAD ad = game.Find<ScreenAD>();
		Assert.Contains("GameAd", game.State);
		Assert.Null(game.Find<ScreenScore>());
		// After one second the counter reads 9 and the close button is still invisible, so closing
		// is ignored and the ad state remains.
		game.Run(1);
		Assert.Equal("9", ad.txtCounter.text);
		Assert.Equal(0f, ad.btnClose.alpha);
		game.Do(() => ad.CloseAds());
		Assert.Contains("GameAd", game.State);

		// Once the countdown runs out the close button appears, and closing leads on to the score
		// screen in GameOverState.
		game.Run(9.5f);
		Assert.Equal(1f, ad.btnClose.alpha);
		game.Do(() => ad.CloseAds());
		game.ScoreScreen();
		Assert.Contains("GameOverState", game.State);
	}

	[Fact]
	public void Pause_ByButtonBackKeyAndBackground_ShowsBanner_ResumesByButtonAndBackKey()
	{
		using var game = new GameHarness(GameHarness.Saved());
		game.StartPlaying();
		// Input is given only after the HUD's transition has ended, and every pause source must
		// hide the HUD and show the banner.
		void PausedBy(Action input)
		{
			game.Until(() => !game.Find<ScreenHUD>().InTransition(), 3, "the HUD");
			game.Do(input);
			game.Until(() => game.Find<ScreenPause>() != null && !game.Find<ScreenPause>().InTransition(), 2, "the pause screen");
			game.Run(0.1f);
			Assert.Null(game.Find<ScreenHUD>());
			Assert.True(Ads.BannerShowing);
		}
		// Resuming must bring the HUD back and hide the banner within one second.
		void ResumedBy(Action input)
		{
			game.Do(input);
			game.Run(1);
			Assert.Null(game.Find<ScreenPause>());
			Assert.NotNull(game.Find<ScreenHUD>());
			Assert.False(Ads.BannerShowing);
		}
		PausedBy(() => game.Find<ScreenHUD>().ClickPause());
		ResumedBy(() => game.Find<ScreenPause>().ClickHide());
		PausedBy(() => Host.PressKey(KeyCode.Escape));
		ResumedBy(() => Host.PressKey(KeyCode.Escape));
		// Going to the background is checked only as a way to pause.
		PausedBy(() => Host.ApplicationPause(true));
	}
}
