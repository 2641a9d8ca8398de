using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game, as the start builds it, with its own PlayerPrefs file and the statics reset:
/// driven frame by frame and by the inputs a player gives.
/// </summary>
public class GameHarness : IDisposable
{
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "rockets-test-" + Guid.NewGuid() + ".prefs");

	public GameHarness(Action<string> seedPrefs = null, int seed = 1)
	{
		UnityEngine.Random.InitState(seed);
		PlayerPrefs.FilePath = prefsFile;
		seedPrefs?.Invoke(prefsFile);
		Relaunch();
	}

	/// <summary>Starts the game again on the progress saved so far, as after quitting it.</summary>
	public void Relaunch()
	{
		Host.Reset();
		Host.Echo = false;
		ResourcePool.Destroy();
		ResourcePool.poolContainer = null;
		foreach (Type t in new[] { typeof(PurchaseLogicNew), typeof(AdLogic), typeof(App42PushLogic), typeof(GameSettings) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsValueType) f.SetValue(null, null);
		GameScene.Start();
		Host.Step();
	}

	public void Dispose() { File.Delete(prefsFile); }

	/// <summary>Saved progress: not the first launch, privacy answered, English; plus "KEY\tVALUE" lines.</summary>
	public static Action<string> Saved(params string[] lines) => file => File.WriteAllText(file,
		string.Join("\n", new[] { "HAS_STARTED\t1", "GDPRConsent\t1", "AnalyticsAllowed\t1", "LANGUAGE\tEnglish" }.Concat(lines)) + "\n");

	public GameLogic Logic => UnityEngine.Object.FindObjectOfType<GameLogic>();
	public string State => Logic.state;
	public T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	public T Any<T>() where T : UnityEngine.Object => (T)Resources.FindObjectsOfTypeAll(typeof(T))[0];
	public bool Logged(string text) => Host.Log.Any(l => l.Contains(text));

	public void Run(float seconds) => Host.Run(seconds);

	/// <summary>Runs frames until the condition holds; fails after the time limit.</summary>
	public void Until(Func<bool> condition, float seconds = 30f, string what = "condition")
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (condition()) return;
			Host.Step();
		}
		Assert.Fail("timed out waiting for " + what + "; state " + State);
	}

	/// <summary>A player's input: the call, then one frame for it to take effect.</summary>
	public void Do(Action input)
	{
		input();
		Host.Step();
	}

	/// <summary>Waits for the home screen to finish showing.</summary>
	public ScreenHome Home()
	{
		Until(() => State.Contains("GameBootState") && Find<ScreenHome>() != null && !Find<ScreenHome>().InTransition(), 10, "home");
		return Find<ScreenHome>();
	}

	/// <summary>Waits for the score screen to finish showing.</summary>
	public ScreenScore ScoreScreen()
	{
		Until(() => Find<ScreenScore>() != null && !Find<ScreenScore>().InTransition(), 5, "the score screen");
		return Find<ScreenScore>();
	}

	/// <summary>Waits for the home screen, taps start and waits for play.</summary>
	public void StartPlaying()
	{
		Until(() => State.Contains("GameBootState") && Find<ScreenHome>() != null && !Find<ScreenHome>().InTransition() && Find<ScreenHome>().ScreenIndex() == 0, 10, "home");
		Run(3.5f);
		Do(() => Find<ScreenHome>().ClickStart());
		Until(() => State.Contains("GamePlayState") && Logic.activeRocket != null, 10, "play");
	}

	public Rocket Active => (Rocket)Logic.activeRocket;

	List<Cluster> Ready => Logic.clusterList.Where(c => c.gameObject.activeInHierarchy && !c.isHit && c.GetComponent<Collider2D>().enabled).ToList();

	// The first ready cluster a rocket at p flying along dir would meet, or null.
	Cluster Target(Vector3 p, Vector3 dir, IEnumerable<Cluster> clusters)
	{
		Cluster best = null;
		float bestT = float.MaxValue;
		foreach (Cluster c in clusters)
		{
			float half = (c.GetComponent<BoxCollider2D>().size.x * c.transform.lossyScale.x + 40f / 960f) / 2f;
			Vector3 d = c.transform.position - p;
			float t = Vector3.Dot(d, dir);
			Vector3 off = d - dir * t;
			if (t > 0 && Math.Abs(off.x) < half * 0.8f && Math.Abs(off.y) < half * 0.8f && t < bestT) { best = c; bestT = t; }
		}
		return best;
	}

	/// <summary>Waits until the active rocket (each child of a double or triple) aims at its own ready cluster, then taps.</summary>
	public void AimAndLaunch(float seconds = 20f)
	{
		Until(() => !State.Contains("GamePlayState") || (Logic.clusterList.All(c => c.GetComponent<Collider2D>().enabled || c.isHit)
			&& Active != null && !Active.isReleased && Active.isInteractionEnabled && Active.GetComponent<Renderer>().isVisible && Aimed()), seconds, "a good moment to launch");
		if (State.Contains("GamePlayState")) Do(() => Find<ScreenHUD>().ClickTrigger());
	}

	bool Aimed()
	{
		Rocket r = Active;
		Vector3 dir = (r.transform.right * -1).normalized;
		int n = r.rocketType == Rocket.typeRocketDefault.Tripple ? 3 : r.rocketType == Rocket.typeRocketDefault.Double ? 2 : 1;
		Vector3 side = Vector3.Cross(r.transform.right, Vector3.forward).normalized;
		var left = Ready;
		for (int i = 0; i < n; i++)
		{
			Cluster c = Target(r.transform.position + side * 0.15f * (i - (n - 1) / 2f), dir, left);
			if (c == null) return false;
			left.Remove(c);
		}
		return true;
	}

	/// <summary>Waits until the active rocket can be launched with no unhit cluster near its line of flight, then taps.</summary>
	public void LaunchAstray()
	{
		Until(() => Active != null && !Active.isReleased && Active.isInteractionEnabled && Active.GetComponent<Renderer>().isVisible
			&& Logic.clusterList.All(c => c.GetComponent<Collider2D>().enabled || c.isHit) && Logic.clusterList.All(c =>
			{
				Vector3 dir = (Active.transform.right * -1).normalized, d = c.transform.position - Active.transform.position;
				float t = Vector3.Dot(d, dir);
				return c.isHit || t < 0 || (d - dir * t).magnitude > 0.4f;
			}), 20, "an aim that misses");
		Do(() => Find<ScreenHUD>().ClickTrigger());
	}

	/// <summary>Launches while the active rocket aims at nothing; waits for the game to end.</summary>
	public void Miss()
	{
		LaunchAstray();
		Until(() => State.Contains("GameOverState") || State.Contains("GameAd"), 10, "the game to end");
	}

	/// <summary>Launches well-timed rockets until the level ends.</summary>
	public void ClearLevel()
	{
		while (State.Contains("GamePlayState"))
		{
			AimAndLaunch();
			Run(1.2f);
		}
	}
}
