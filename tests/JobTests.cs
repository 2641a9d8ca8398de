/*
 * Drives whole-game scenarios through GameHarness: each test creates and disposes its own harness,
 * advances simulated time with Run and Until, invokes handlers through Do, and then checks
 * PlayerPrefs, screen widgets and GameLogic state. The first test also starts a second harness
 * seeded with a saved prefs file, so the choices written at one launch can be compared with what
 * the next launch shows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job, through the scene the start builds.</summary>
public class JobTests
{
	[Fact]
	public void Start_HomeShowsScores_FirstLaunchShowsPrivacyPopup_PlayStoresDefaults()
	{
		using var game = new GameHarness();
		var gdpr = game.Any<GDPRManagerScript>();
		Assert.True(gdpr.GDPRPopup.activeSelf);
		// The shown flag is already stored while the popup is still open, before the player has
		// chosen anything.
		Assert.Equal(1, PlayerPrefs.GetInt("HaveShownGDPR"));
		Assert.False(PlayerPrefs.HasKey("GDPRConsent") || PlayerPrefs.HasKey("AnalyticsAllowed")); // no choice made yet
		Assert.Null(Tapdaq.AdManager.ConsentGiven);
		game.Do(gdpr.closePopupAndPlay);
		Assert.Equal(1, PlayerPrefs.GetInt("GDPRConsent"));
		Assert.Equal(1, PlayerPrefs.GetInt("AnalyticsAllowed"));
		Assert.True(Tapdaq.AdManager.ConsentGiven);

		// The prefs file holds one key, a tab and a value per line; Run(4) gives the home screen
		// four seconds of simulated time before its labels are read.
		using var again = new GameHarness(file => File.WriteAllText(file, "SCORE_CURRENT\t12\nSCORE_TOP\t34\nGDPRConsent\t1\n"));
		again.Run(4);
		Assert.False(again.Any<GDPRManagerScript>().GDPRPopup.activeSelf);
		var home = again.Find<ScreenHome>();
		Assert.Equal("12", home.txtScoreSaved[0].GetComponent<UILabel>().text);
		Assert.Equal("34", home.txtScoreTop[0].GetComponent<UILabel>().text);
		// Full alpha on the top-score image means the saved top score of 34 is on display.
		Assert.Equal(1f, home.imgScoreTop[0].alpha);
	}

	[Fact]
	public void TapToStart_LeavesHomeAndBeginsALevel()
	{
		using var game = new GameHarness();
		game.StartPlaying();
		Assert.False(game.Any<ScreenHome>().IsActive());
		Assert.True(game.Find<ScreenHUD>().IsActive());
		Assert.NotNull(game.Logic.blockActive);
		// InRange(0, min, max) checks that a fresh game's zero hits fall inside the chosen block's
		// level range.
		Assert.InRange(0, game.Logic.blockActive.levelMin, game.Logic.blockActive.levelMax);
	}

	[Fact]
	public void Play_AWellTimedLaunchHitsAndAClearedLevelLeadsToTheNext()
	{
		using var game = new GameHarness();
		game.StartPlaying();
		LevelBlock first = game.Logic.blockActive;
		Rocket rocket = game.Active;
		// Waits up to five seconds for every cluster collider to be enabled, so the launch happens
		// only once the clusters can be hit.
		game.Until(() => game.Logic.clusterList.All(c => c.GetComponent<Collider2D>().enabled), 5, "the clusters");
		Assert.Equal(Vector3.one, rocket.transform.localScale);
		game.AimAndLaunch();
		// After the launch, exactly one pooled Rocket Trail object is out of the pool, and the
		// later wait expects it back once the hit is done.
		Assert.Single(ResourcePool.objectsOnLand["Rocket Trail"]);
		game.Until(() => game.Logic.rocketHits == 1, 2, "the hit");
		Assert.Equal("01", game.Find<ScreenHUD>().txtScore.text);
		Assert.True(game.Logic.clusterList.Count(c => c.isHit) == 1);
		game.Until(() => ResourcePool.objectsOnLand["Rocket Trail"].Count == 0, 2, "the trail back in the pool");
		// A block with a single rocket has no next rocket to focus, so that check runs only when
		// the level holds more than one.
		if (game.Logic.rocketList.Count > 1)
		{
			game.Until(() => game.Active != rocket, 2, "the next rocket");
			Assert.True(game.Active.isFocused);
		}
		// After the level is cleared, play counts as back only when GamePlayState returns with a
		// block other than the first.
		game.ClearLevel();
		game.Until(() => game.State.Contains("GamePlayState"), 10, "the next level");
		Assert.NotSame(first, game.Logic.blockActive);
		Assert.True(game.Logic.rocketHits >= 1);
	}
}
