/*
 * Runs the game scene. Awake finds and hides the UI screens and prepares the child level blocks.
 * The Start coroutine then sets up services, picks a language and warms object pools one call per
 * frame, and only after that creates the state machine in a restart state. From then on the base
 * Update advances the state machine, except while blockEngine is set during a reset. Screens
 * switch through showScreen, which tracks screenCurrent. Rockets report hits and failures back
 * here, and the active rocket is chosen from rocketList after a short delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LormeTra.VectorMachine;

public class GameLogic : AbstractStateMachineHolder {
	public AudioSource intro;

	public LevelBlock blockActive;
	public LevelBlock[] blockList;

	/// <summary>
	/// Backing field of activeRocket; change it only through the property so the focus flags on the
	/// old and new rocket stay in step.
	/// </summary>
	private IRocket _rocketActive;
	public List<IRocket> rocketList;
	public List<Cluster> clusterList;
	public bool failedGame;
	public bool purchaseContinueGame;
	public bool skipNextBackgroundPlate;

	/// <summary>
	/// Counted up by OnRocketSuccess; a positive value preset before the first launch also turns on
	/// debug mode in Awake.
	/// </summary>
	public int rocketHits;
	/// <summary>
	/// CheckGameComplete treats the game as complete once rocketHits reaches this value, so with 99
	/// the 99th hit completes it.
	/// </summary>
	public int rocketLimit = 99;
	public int rocketAdLevel;
	public int levelBetweenAd;


	public int numOfReplays;
	public int rocketDebugLevel;

	public float clusterDelay = 0.4f;
	public float rocketDelay = 1.3f;
	public float rocketMoveSpeedDefault = 1f;
	public float rocketReleaseSpeedRelease = 0.5f;
	public float rocketReleaseSpeedMultiplier = 1.5f;

	public float splineWidth = 0.3f;
	public float splineAntiAliasing = 0.4f;
	/// <summary>
	/// Channels are given as 0–255 values divided by 255, e.g. 195/255 ≈ 0.765.
	/// </summary>
	public Color splineColor = new Color(195f / 255f, 181f / 255f, 155f / 255f);
	public Color backgroundColor = new Color(58f / 255f, 58f / 255f, 58f / 255f);

	public string state {
		get {
			// Returns "None" until Start has created the state machine, which happens only after
			// the pool warmup frames.
			if (statemachine == null || statemachine.currentState == null)
				return "None";
			return statemachine.currentState.ToString ();
		}
	}
	/// <summary>
	/// Set while a reset waits for the current screen to transition out; Update skips the state
	/// machine for that time.
	/// </summary>
	private bool blockEngine;

	public IScreens screenHome;
	public ScreenHUD screenHUD;
	public IScreens screenAD;
	public IScreens screenADEnd;
	public IScreens screenScore;
	public IScreens screenPause;
	public IScreens screenComplete;
	public IScreens screenMaster;
	public IScreens screenCurrent;
	public ScreenBuyBlock screenBuyBlock;

	/////////////////////////////////////////////////////////////////////

	static int getSDKInt()
	{
		// Reads android.os.Build.VERSION.SDK_INT through the Java bridge; the using block disposes
		// the class reference afterwards.
		using (AndroidJavaClass buildVersion = new AndroidJavaClass("android.os.Build$VERSION"))
		{
			return buildVersion.GetStatic<int>("SDK_INT");
		}
	}

	void Awake() {
		int FPS = 60;
		Debug.Log ("Set FPS : " + FPS);
		Application.targetFrameRate = FPS;

		// First launch with preset debug values = enable debug mode
		if (GameSettings.Instance.HasStartedApplication == false) {
			// Debug mode turns on only on the first launch, and only when hits or debug level were
			// preset above zero.
			if (rocketHits > 0 || rocketDebugLevel > 0) {
				Debug.Log ("### DEBUG MODE");
				GameSettings.Instance.IsDebugMode = true;
			}
		}

		// Initialize settings
		if (GameSettings.IsPublicFreeStore) {
			PurchaseLogicNew.Instance.HasUnlocked = true;
		}

		// Setup screenmanager
		screenHome = FindObjectOfType( typeof(ScreenHome) ) as ScreenHome;
		screenHUD = FindObjectOfType( typeof(ScreenHUD) ) as ScreenHUD;
		screenAD = FindObjectOfType( typeof(ScreenAD) ) as ScreenAD;
		screenADEnd = FindObjectOfType( typeof(ScreenADEnd) ) as ScreenADEnd;
		screenScore = FindObjectOfType( typeof(ScreenScore) ) as ScreenScore;
		screenPause = FindObjectOfType( typeof(ScreenPause) ) as ScreenPause;
		screenComplete = FindObjectOfType( typeof(ScreenComplete) ) as ScreenComplete;		
		screenMaster = FindObjectOfType( typeof(ScreenMaster) ) as ScreenMaster;
		screenBuyBlock = FindObjectOfType ( typeof( ScreenBuyBlock ) ) as ScreenBuyBlock;

		// Each screen type must exist in the scene, because the FindObjectOfType results are used
		// without null checks and a missing one throws here.
		screenHome.HideFirst();
		screenHUD.HideFirst();
		screenAD.HideFirst();
		screenADEnd.HideFirst();
		screenScore.HideFirst();
		screenPause.HideFirst();
		screenComplete.HideFirst();
		screenMaster.HideFirst();
		screenBuyBlock.HideFirst ();

		// Without arguments GetComponentsInChildren skips inactive children, so only active
		// LevelBlocks under this object are prepared.
		blockList = GetComponentsInChildren<LevelBlock>();

		// Setup levels
		foreach( LevelBlock block in blockList ) {
			block.CalculateDistance();
			block.Disable();
		}
	}
			
	/////////////////////////////////////////////////////////////////////

	IEnumerator Start() {
		// Setup services
		FriendBeatLogic.Instance.Initialize();
		SocialLogic.Instance.Initialize();
		LeadboardList.Instance.Initialize();
		PurchaseLogicNew.Instance.Initialize (screenBuyBlock);
		GameCenterLogic.Instance.Initialize();

		// Only do if app isn't unlocked yet
		if (PurchaseLogicNew.Instance.HasUnlocked == false) {
			AdLogic.Instance.Initialize();
			StartCoroutine( LoadFirstBanner() );
		}

		// Setup alwasy no matter if unlocked or not
		AchievementLogic.Instance.Initialize();
		// Sends local achievements to server once game starts
		StartCoroutine( DelaySendAchievementsOffline() );

		// Update AD idnex
		HelperUtil.UpdateAdIndex();

		// A stored LANGUAGE key wins. Otherwise a Swedish system language gives "Swedish" and any
		// other gives "English", so a German device gets English.
		string selLang = PlayerPrefs.GetString( "LANGUAGE", "none" );
		string lang = string.Empty;
		if( selLang != "none") {
			lang = selLang;
		}
		else {
			switch( Application.systemLanguage ) {
			case SystemLanguage.Swedish:
				lang = "Swedish";
				break;
			default:
				lang = "English";
				break;
			}
		}
		ChangeLanguage.setLanguage( lang );

		// Setup game logic
		rocketList = new List<IRocket>();
		clusterList = new List<Cluster>();
		// Each warmup call is followed by yield return null, which spreads pool filling over one
		// frame per call.
		yield return null;

		ResourcePool.Warmup("Cluster 0", 5);
		yield return null;
		ResourcePool.Warmup("Cluster 0", 5, 5);
		yield return null;

		ResourcePool.Warmup("Cluster 1", 5);
		yield return null;
		ResourcePool.Warmup("Cluster 1", 5, 5);
		yield return null;
		ResourcePool.Warmup("Cluster 2", 5);
		yield return null;
		ResourcePool.Warmup("Cluster 2", 5, 5);
		yield return null;
		ResourcePool.Warmup("Cluster 3", 5);
		yield return null;
		ResourcePool.Warmup("Cluster 3", 5, 5);
		yield return null;
		ResourcePool.Warmup("Rocket Double", 5);
		yield return null;
		ResourcePool.Warmup("Rocket Tripple", 5);
		yield return null;
		ResourcePool.Warmup("Cluster Explosion 1", 5);
		yield return null;
		ResourcePool.Warmup("Cluster Explosion 1", 5, 5);
		yield return null;
		ResourcePool.Warmup("Cluster Explosion 2", 5);
		yield return null;
		ResourcePool.Warmup("Cluster Explosion 2", 5, 5);
		yield return null;
		ResourcePool.Warmup("Cluster Explosion 3", 5);
		yield return null;
		ResourcePool.Warmup("Cluster Explosion 3", 5, 5);
		yield return null;
		ResourcePool.Warmup("Rocket", 5);
		yield return null;
		ResourcePool.Warmup("Rocket", 5, 5);
		yield return null;
		ResourcePool.Warmup("Rocket", 5, 10);
		yield return null;
		ResourcePool.Warmup("Rocket", 5, 15);
		yield return null;
		ResourcePool.Warmup("Rocket Trail", 5);
		yield return null;
		ResourcePool.Warmup("Rocket Trail", 5, 5);
		yield return null;
		ResourcePool.Warmup("Rocket Trail", 5, 10);
		yield return null;
		ResourcePool.Warmup("Rocket Trail", 5, 15);
		yield return null;

		// Until this point statemachine is null, so code that reads its current state cannot run
		// yet.
		statemachine = new StateMachine();
		statemachine.ChangeState( new GameRestartState( this ) );

		// Get level speed
		rocketMoveSpeedDefault = MasterIndexUtil.GameSpeed();

		// The review prompt comes ten seconds after the state machine has started.
		yield return new WaitForSeconds(10f);
		NPBinding.Utility.RateMyApp.AskForReview();
	}

	/////////////////////////////////////////////////////////////////////

	IEnumerator LoadFirstBanner() {
		yield return new WaitForSeconds( 5f );
	}

	IEnumerator DelaySendAchievementsOffline() {
		// Waits six seconds before sending the locally stored achievements to the server.
		yield return new WaitForSeconds( 6f );
		AchievementLogic.Instance.SendOfflineAchievements();
	}

	/////////////////////////////////////////////////////////////////////
	//
	// Public methods
	//

	public void PushGameLevelBegin() {
		// Precondition: the current state must be a GameLevelBeginState; otherwise the cast yields
		// null and setting the flag throws.
		GameLevelBeginState state = statemachine.currentState as GameLevelBeginState;
		state.isCreatedAllCompleted = true;
	}

	public void ResetGame( bool showMasterWindow ) {
		Debug.Log( "reset" );
		// Keeps Update from advancing the state machine until ResetGameDelay restarts it;
		// screenCurrent must be non-null because Hide is called on it.
		blockEngine = true;
		// Update speed
		rocketMoveSpeedDefault = MasterIndexUtil.GameSpeed();
		screenCurrent.Hide();
		StartCoroutine( ResetGameDelay( showMasterWindow ) );
	}

	IEnumerator ResetGameDelay( bool showMasterWindow ) {
		// Polls once per frame until the hiding screen reports that its out-transition has ended.
		while( screenCurrent != null && screenCurrent.OutTransition() ) {
			yield return null;
		}
		Debug.Log( "reset complete" );

		statemachine.ChangeState( new GameRestartState( this ) );
		// Clearing screenCurrent means showScreen hides nothing, and ShowHomeScreen's equality
		// check lets the home screen open again.
		screenCurrent = null;

		blockEngine = false;
		if( showMasterWindow )
			ShowMaster();
		else
			ShowHomeScreen();
	}

	/////////////////////////////////////////////////////////////////////

	public override void Update() {
		if( blockEngine )
			return;

		base.Update();
	}

	/////////////////////////////////////////////////////////////////////

	public bool CheckGameComplete() {
		return rocketHits >= rocketLimit;
	}

	/////////////////////////////////////////////////////////////////////

	public void SetActiveRocket( bool isFirstrocket = false ) {
		// The first rocket becomes active after 0.1 s, later ones after 0.4 s.
		float time = isFirstrocket ? 0.1f : 0.4f;
		StartCoroutine( SetActiveRocketDelay( time ) );
	}

	IEnumerator SetActiveRocketDelay( float delay ) {
		yield return new WaitForSeconds(delay);
		// Picks the first rocket in list order that is non-null, unfinished and not a child; if
		// none matches, activeRocket keeps its value.
		for( int i = 0; i < rocketList.Count; i++ ) {
			IRocket rocket = rocketList[i];
			if( rocket == null || rocket.isFinished == true )
				continue;

			if( rocket.isChild == false ) {
				activeRocket = rocket;
				break;
			}
		}
	}
		
	/////////////////////////////////////////////////////////////////////

	public IRocket activeRocket {
		get {
			return _rocketActive;
		}
		set {
			// Assigning the current rocket again does nothing. Otherwise the old rocket loses
			// focus and the new one gains focus with interaction enabled; null just clears focus.
			if( _rocketActive != value ) {
				if( _rocketActive != null )
					_rocketActive.isFocused = false;
				_rocketActive = value;
				if( _rocketActive != null ) {
					_rocketActive.isFocused = true;
					_rocketActive.isInteractionEnabled = true;
				}
			}
		}
	}

	/////////////////////////////////////////////////////////////////////

	#region DEBUG
	public void OnDrawGizmos() {
		Gizmos.color = Color.green;
		// Outlines the main orthographic camera view around this object. Height is twice
		// orthographicSize and width is height times aspect, e.g. size 5 and aspect 0.5625 give
		// 5.625 by 10.
		float camDistance = 2f * Camera.main.orthographicSize;
		float camWidth = camDistance * Camera.main.aspect;
		Gizmos.DrawWireCube( transform.position, new Vector3( camWidth, camDistance, 0 ) );
	}
	#endregion

	/////////////////////////////////////////////////////////////////////

	private void showScreen( IScreens screen ) {
		// The previous screen is hidden unless it is the same screen or the AD screen, which stays
		// up under the new one; Show runs even when the screen is already current.
		if( screenCurrent != null && screenCurrent != screen && screenCurrent != screenAD )
			screenCurrent.Hide();
		screenCurrent = screen;
		screenCurrent.Show();
	}
	public void ShowHomeScreen() {
		if( screenCurrent != screenHome )
			showScreen( screenHome );
	}
	public void HideHomeScreen() {
		screenHome.Hide();
		screenCurrent = null;
	}
	public void ShowHUD() {
		showScreen( screenHUD );
	}
	public void HideHUD() {
		// In debug mode the HUD stays visible and remains the current screen.
		if( !GameSettings.Instance.IsDebugMode ) {
			screenHUD.Hide();
			screenCurrent = null;
		}
	}
	public void ShowMaster() {
		// Bypasses showScreen, so the master screen opens on top without changing screenCurrent.
		screenMaster.Show();
	}
	public void ShowScore() {
		showScreen( screenScore );
	}
	public void HideScore() {
		screenScore.Hide();
		screenCurrent = null;
	}

	public void ShowComplete() {
		showScreen( screenComplete );
	}

	public void ShowAD() {
		showScreen( screenAD );
	}
	public void HideAD() {
		// Unlike the other hide methods, this leaves screenCurrent pointing at the AD screen.
		screenAD.Hide();
	}
	public void ShowADEnd() {
		showScreen( screenADEnd );
	}

	public void ShowPause() {
		showScreen( screenPause );
	}

	public void TriggerRocket() {
		GamePlayState state = statemachine.currentState as GamePlayState;
		// Releases only during GamePlayState, for an unreleased, interaction-enabled rocket whose
		// Renderer is visible to some camera; the rocket object needs a Renderer component.
		if( ( state != null ) && ( activeRocket != null ) && ( activeRocket.isReleased == false )
			&& activeRocket.isInteractionEnabled && activeRocket.gameObject.GetComponent<Renderer>().isVisible ) {
			activeRocket.Release ();
		}
	}

	public void UpdateHUD() {
		screenHUD.UpdateHits();
	}

	public void OnRocketSuccess( Rocket pRocket ) {
		Debug.Log( "Rocket: Success" );
		// CheckGameComplete compares this count against rocketLimit.
		rocketHits ++;
	}

	public void OnRocketFailed( Rocket pRocket ) {
		Debug.Log( "Rocket: failed" );
		failedGame = true;
	}

	public void OnLevelClearup() {
		Debug.Log( "clearup some stuff" );
	}
}
