/*
 * Checks the rules beneath the scenarios one at a time: the state machine's enter, update and exit
 * order, the animation timer, the resource pool, per-channel sound cooldowns, level block choice,
 * spawn limits, when a continue is offered, master index maths, stored cluster positions and the
 * privacy defaults. Game waits for the first state other than None, after the pool warmup, so
 * pooled objects exist before a test fetches them. Rec logs every state call and Probe exposes the
 * logic held by GameBaseState, which lets the tests observe call order and the clearing on Exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
	static GameHarness Game(string prefs = "", int seed = 1)
	{
		var game = new GameHarness(GameHarness.Saved(prefs), seed);
		game.Until(() => game.State != "None", 5, "the pool warmup");
		return game;
	}

	class Rec : AbstractState
	{
		readonly string n; readonly List<string> log;
		public IState next;
		public Rec(string n, List<string> log) { this.n = n; this.log = log; }
		public override void Enter() { log.Add(n + ".Enter"); }
		public override void Exit() { log.Add(n + ".Exit"); }
		public override void Update() { log.Add(n + ".Update"); }
		/// <summary>
		/// Returning null keeps the machine in this state, and any other value becomes the next
		/// state.
		/// </summary>
		public override IState Transition() { return next; }
	}

	class Probe : GameBaseState
	{
		public Probe(GameLogic l) : base(l) { }
		public GameLogic Logic => logic;
	}

	[Fact]
	public void StateMachine_ExitsBeforeEntering_StaysOnNull_EntersTheReturnedState()
	{
		var log = new List<string>();
		var a = new Rec("a", log);
		var b = new Rec("b", log);
		var m = new StateMachine();
		// An Update before any ChangeState has no state to call and writes no log line.
		m.Update();
		m.ChangeState(a);
		m.Update();
		Assert.Same(a, m.currentState);
		a.next = b;
		m.Update();
		Assert.Same(b, m.currentState);
		// a is entered once and updated twice, then exited before b is entered; b gets no Update
		// in the frame of the switch.
		Assert.Equal(new[] { "a.Enter", "a.Update", "a.Update", "a.Exit", "b.Enter" }, log);

		var p = new Probe(new GameLogic());
		Assert.NotNull(p.Logic);
		// Exit clears the logic reference a GameBaseState holds.
		p.Exit();
		Assert.Null(p.Logic);
	}

	[Fact]
	public void AnimationTimer_ProgressSpansTimePlusDelay_ResetAndStop()
	{
		// Time 1 plus delay 0.5 gives a span of 1.5 s: progress is elapsed / 1.5, and the timer
		// counts as started once 0.5 s have passed.
		var t = new AnimationTimer(1f, 0.5f);
		float elapsed = 0;
		// Steps Update one frame at a time until the summed frame time reaches s, with a small
		// tolerance for float sums.
		void Frames(float s) { while (elapsed < s - 1e-4f) { t.Update(); elapsed += Time.deltaTime; } }
		Assert.False(t.isStarted);
		Frames(0.5f);
		Assert.True(t.isStarted);
		Assert.Equal(elapsed / 1.5f, t.progress, 3);
		Frames(1.2f);
		Assert.False(t.isComplete);
		// Not yet complete at 1.2 s, and complete past 1.5 s, with progress capped at 1.
		Frames(1.52f);
		Assert.True(t.isComplete);
		Assert.Equal(1f, t.progress);

		// Reset starts again from zero, so after one frame progress equals one deltaTime over 1.5.
		t.Reset();
		t.Update();
		Assert.False(t.isComplete);
		Assert.Equal(Time.deltaTime / 1.5f, t.progress, 4);
		// Stop(false) leaves the timer incomplete, while Stop() with its default marks it
		// complete.
		t.Stop(false);
		t.Update();
		Assert.False(t.isComplete);
		t.Stop();
		t.Update();
		Assert.True(t.isComplete);
	}

	[Fact]
	public void ResourcePool_WarmsUp_Fetches_ReclaimsTheOldestWithAnError_TakesBackOnlyItsOwn()
	{
		using var game = Game();
		const string res = "Rocket Double";
		var pooled = ResourcePool.allObjects[res];
		// The warmup makes five inactive, distinctly named Rocket Double objects.
		Assert.Equal(5, pooled.Count);
		Assert.All(pooled, p => Assert.False(p.fish.activeSelf));
		Assert.Equal(5, pooled.Select(p => p.fish.name).Distinct().Count());
		GameObject Fetch() => ResourcePool.Fetch(res, Vector3.one, Quaternion.identity);
		int Errors() => Host.Log.Count(l => l.StartsWith("Error: Warning, taking an pooled object that is on land"));

		var out5 = Enumerable.Range(0, 5).Select(_ => Fetch()).ToList();
		Assert.Equal(5, out5.Distinct().Count());
		Assert.All(out5, go => Assert.True(go.activeSelf && go.transform.position == Vector3.one));
		Assert.Equal(0, Errors());
		// With all five out, a sixth fetch takes back the oldest one and logs an error, and the
		// next fetch takes the second oldest.
		Assert.Same(out5[0], Fetch());
		Assert.Equal(1, Errors());
		Assert.Same(out5[1], Fetch());

		// A manual return deactivates the object and reparents it under the pool container; it is
		// the next one fetched, with no further error.
		ResourcePool.ReturnManually(out5[2]);
		Assert.False(out5[2].activeSelf);
		Assert.Same(ResourcePool.poolContainer.transform, out5[2].transform.parent);
		Assert.Same(out5[2], Fetch());
		Assert.Equal(2, Errors());

		// An object the pool never made is refused with a log line.
		ResourcePool.ReturnManually(new GameObject("stranger"));
		Assert.True(game.Logged("this object cannot be returned to pool"));
	}

	[Fact]
	public void SoundEffectPlayer_CooldownPerChannel_Muting_MuteAppliedWhileCoolingDown()
	{
		using var game = Game();
		var sfx = SoundEffectPlayer.Instance;
		var clip = AudioClip.Create("probe");
		int Plays() => Host.Log.Count(l => l.Contains("[sound] probe"));
		// Each play asks for a 0.5 s cooldown on its channel.
		void Play(SoundEffectChannels c = SoundEffectChannels.UI) => sfx.PlayWithCooldown(0.5f, clip, c);

		// A repeat on UI within 0.5 s is dropped, while Music keeps its own cooldown and plays.
		Play();
		Play();
		Assert.Equal(1, Plays());
		Play(SoundEffectChannels.Music);
		Assert.Equal(2, Plays());
		game.Run(0.6f);
		Play();
		Assert.Equal(3, Plays());

		// After SetChannelMuted(UI, false) during the cooldown, a UI play after the cooldown has
		// expired is not logged.
		sfx.SetChannelMuted(SoundEffectChannels.UI, false); // while cooling down
		game.Run(0.6f);
		Play();
		Assert.Equal(3, Plays());

		// SetChannelsMuted(true) lets UI play once more, and after SetChannelsMuted(false) neither
		// Game nor UI is logged.
		sfx.SetChannelsMuted(true);
		Play();
		Assert.Equal(4, Plays());
		sfx.SetChannelsMuted(false);
		game.Run(0.6f);
		Play(SoundEffectChannels.Game);
		Play();
		Assert.Equal(4, Plays());
	}

	[Fact]
	public void LevelChoice_BlockRangeIncludesTheHits_OnlyTheActiveBlockIsReusedAfterThreeTries()
	{
		using var game = Game();
		var logic = game.Logic;
		var begin = new GameLevelBeginState(logic);
		// For each hit count, every one of four draws must return a block whose range holds it.
		foreach (int hits in new[] { 0, 4, 5, 11, 12, 96 })
		{
			logic.rocketHits = hits;
			for (int i = 0; i < 4; i++)
			{
				LevelBlock b = begin.SelectLevelBlock();
				Assert.InRange(hits, b.levelMin, b.levelMax);
			}
		}

		// At 97 only one block fits: it comes back directly while another block is active, and
		// while it is itself active it still comes back, but with a logged note counting one valid
		// block.
		logic.rocketHits = 97;
		LevelBlock only = logic.blockList.Single(b => b.levelMin <= 97 && 97 <= b.levelMax);
		logic.blockActive = logic.blockList[0];
		Assert.Same(only, begin.SelectLevelBlock());
		Assert.False(game.Logged("Could not find level"));
		logic.blockActive = only;
		Assert.Same(only, begin.SelectLevelBlock());
		Assert.True(game.Logged("Could not find level:: rocketHits: 97 - valids: 1"));

		// two valid blocks, one active: it comes back only after three draws of it (1 in 8)
		logic.rocketHits = 12;
		LevelBlock[] twelve = logic.blockList.Where(b => b.levelMin == 12).ToArray();
		logic.blockActive = twelve[0];
		// About 35 of forty draws should give twelve[1]; the range 31 to 40 leaves room for
		// chance.
		Assert.InRange(Enumerable.Range(0, 40).Count(_ => begin.SelectLevelBlock() == twelve[1]), 31, 40);
	}

	[Fact]
	public void SpawnClustersAndRockets_KeepAtMostRocketLimitMinusHitsSpawnPoints()
	{
		using var game = Game("SCORE_CURRENT\t97\n");
		// With rocketLimit 98 and 97 hits, only 98 − 97 = 1 spawn point may be used, so the
		// block's two points yield one cluster and one rocket.
		game.Logic.rocketLimit = 98;
		game.StartPlaying();
		Assert.Equal(97, game.Logic.blockActive.levelMin);
		Assert.Equal(2, game.Logic.blockActive.GetComponentsInChildren<ClusterSpawnPoint>().Length);
		Assert.Single(game.Logic.clusterList);
		Assert.Single(game.Logic.rocketList);
	}

	static bool ContinueOffered(GameHarness g)
	{
		// A continue counts as offered when the score screen's second button is visible after 1.5
		// s; the screen is closed again so the next call starts fresh.
		g.Do(() => g.Logic.ShowScore());
		g.Run(1.5f);
		bool shown = g.Find<ScreenScore>().btnList[1].gameObject.activeSelf;
		g.Do(() => g.Logic.HideScore());
		g.Run(1f);
		return shown;
	}

	// Whether the score screen's feedback ever suggests saving, over many re-localizations.
	static bool SaveFeedback(GameHarness g)
	{
		string save = I2.Loc.LocalizationManager.GetTermTranslation("score_feedback_save");
		var info = g.Any<ScreenScore>().txtInfo[0];
		return Enumerable.Range(0, 30).Any(_ => { ChangeLanguage.setLanguage("English"); return info.text == save; });
	}

	[Fact]
	public void AllowSave_OnlyForAFailedNormalGamePastTheSavedCheckpoint()
	{
		using var game = Game("SCORE_CURRENT\t4\n");
		game.Run(4);
		var logic = game.Logic;
		// A failed normal game at 6 hits in the block starting at 5, with checkpoint 4, is past
		// the checkpoint, so a continue and the save feedback are offered.
		logic.blockActive = logic.blockList.First(b => b.levelMin == 5);
		logic.rocketHits = 6;
		logic.failedGame = true;
		Assert.True(ContinueOffered(game));
		Assert.True(SaveFeedback(game));

		// Each single change then removes the offer: checkpoint 5 (equal to the block's levelMin),
		// 0 hits, hits at rocketLimit, or a game that did not fail.
		PlayerPrefs.SetInt("SCORE_CURRENT", 5);
		Assert.False(ContinueOffered(game));
		PlayerPrefs.SetInt("SCORE_CURRENT", 4);
		logic.rocketHits = 0;
		Assert.False(ContinueOffered(game));
		logic.rocketHits = logic.rocketLimit;
		Assert.False(ContinueOffered(game));
		logic.rocketHits = 6;
		logic.failedGame = false;
		Assert.False(ContinueOffered(game));
		logic.failedGame = true;
		// Master mode alone also stops the save feedback.
		PlayerPrefs.SetInt("MASTERMODE", 1);
		Assert.False(SaveFeedback(game));
	}

	[Fact]
	public void MasterIndexUtil_IndexBounds_RoundTrip_SpeedByMode()
	{
		using var game = new GameHarness();
		// GetIndex takes hits in tens clamped to 0..9: -15 gives 0, 59 gives 5 and 500 gives 9.
		Assert.Equal(new[] { 0, 0, 0, 1, 5, 9, 9 }, new[] { -15, 0, 9, 10, 59, 99, 500 }.Select(MasterIndexUtil.GetIndex));
		// SetIndex(57) reads back as index 5.
		MasterIndexUtil.SetIndex(57);
		Assert.Equal(5, MasterIndexUtil.GetIndex());
		// Outside master mode the speed stays 1.5 whatever the index.
		Assert.Equal(1.5f, MasterIndexUtil.GameSpeed());

		PlayerPrefs.SetInt("MASTERMODE", 1);
		MasterIndexUtil.SetIndex(0);
		// In master mode index 0 keeps 1.5, while 99 hits, index 9, brings the speed to at most
		// 1.0.
		float first = MasterIndexUtil.GameSpeed();
		MasterIndexUtil.SetIndex(99);
		float last = MasterIndexUtil.GameSpeed();
		Assert.Equal(1.5f, first);
		Assert.InRange(last, 0.1f, first - 0.5f); // a pass takes Distance × factor: smaller is faster
	}

	[Fact]
	public void ClusterPositionSaver_FillsTruePositionsOfEveryBlockBeforeTheyAreDisabled()
	{
		using var game = new GameHarness();
		// FindObjectsOfTypeAll also returns inactive objects, so the spawn points of the disabled
		// blocks are counted as well.
		var points = Resources.FindObjectsOfTypeAll(typeof(ClusterSpawnPoint)).Cast<ClusterSpawnPoint>().ToList();
		Assert.Equal(game.Logic.blockList.Sum(b => b.GetComponentsInChildren<ClusterSpawnPoint>(true).Length), points.Count);
		Assert.All(game.Logic.blockList, b => Assert.False(b.gameObject.activeSelf));
		Assert.All(points, p =>
		{
			// Each point's true positions match its transform and its cluster positions and are
			// not left at zero.
			Assert.True(p.truePosition == p.transform.position && p.truePosition != Vector3.zero, p.name);
			Assert.True(p.truePosition1 == p.clusterPosition1 && p.truePosition2 == p.clusterPosition2, p.name);
		});
		// At least one point has a second cluster position.
		Assert.Contains(points, p => p.truePosition2 != Vector3.zero);
	}

	[Fact]
	public void Gdpr_ShownBeforeButConsentWithdrawn_NeitherPopupNorDefaultsRewritten()
	{
		// A saved shown flag with both choices at 0 keeps the popup closed, leaves the 0 values in
		// place and tells the ad SDK nothing about consent.
		using var game = new GameHarness(file => File.WriteAllText(file, "HaveShownGDPR\t1\nGDPRConsent\t0\nAnalyticsAllowed\t0\n"));
		Assert.False(game.Any<GDPRManagerScript>().GDPRPopup.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("GDPRConsent"));
		Assert.Equal(0, PlayerPrefs.GetInt("AnalyticsAllowed"));
		Assert.Null(Tapdaq.AdManager.ConsentGiven);
	}
}
