// The host's part of the start: what the Unity editor's scene 0 and prefabs held, built in code
// with the game's real classes and every inspector field the scripts read. Art is blank.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code what scene 0 and the prefabs hold, using the game's own classes. Start registers
/// one setup callback per prefab name and scene 0's builder with Host, then loads scene 0. Build
/// makes the camera, a UI Root that maps design pixels to world units, and every screen with the
/// widgets its fields point at. It then adds the level blocks, GameLogic and the audio, effect and
/// service objects. Small helpers each create a named child under a parent and attach components,
/// and the screens are built by chaining them. Creation order matters because components look up
/// objects made earlier, as the comments in Build note.
/// </summary>
public static class GameScene
{
	/// <summary>Registers the prefabs and scene 0's builder, then loads scene 0.</summary>
	public static void Start()
	{
		// Prefab callbacks and scene 0's builder are registered before the load of index 0 is
		// asked for.
		RegisterPrefabs();
		Host.RegisterScene(0, Build);
		Host.LoadScene(0);
	}

	/// <summary>
	/// Creates a named object and returns the GameObject rather than a component, so callers can
	/// attach several components or use it as a bare grouping root.
	/// </summary>
	static GameObject Go(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		// worldPositionStays false keeps the new object's local position at zero and local scale
		// at one relative to the parent, instead of preserving its world transform; a null parent
		// leaves it at the scene root.
		if (parent != null) go.transform.SetParent(parent, false);
		// Active is applied after parenting; passing false creates the object inactive, as the
		// privacy panels in BuildGDPR are.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		// The child is always created active, and only the component T is returned; callers reach
		// the object through its gameObject.
		return Go(name, parent).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		var label = Add<UILabel>(name, parent);
		// The text defaults to the empty string, so a label made without text stays empty until
		// game code fills it.
		label.text = text;
		return label;
	}

	// A tappable widget: UIButton (its onClick runs click) and a BoxCollider2D sized like the widget.
	static T Button<T>(string name, Transform parent, EventDelegate.Callback click = null, int width = 200) where T : UIWidget
	{
		var w = Add<T>(name, parent);
		w.width = width;
		var button = w.gameObject.AddComponent<UIButton>();
		// Buttons made without click get an empty onClick here, and callers such as SideMenu add
		// their own delegate afterwards.
		if (click != null) EventDelegate.Add(button.onClick, click);
		// The collider is width wide but always 120 high, whatever the widget's height; a
		// 1080-wide tap area gets a 1080 × 120 box.
		w.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, 120);
		return w;
	}

	// A widget with a UISprite child, for the code that looks one up with GetComponentInChildren.
	static UIWidget WithSprite(string name, Transform parent, string sprite)
	{
		var w = Add<UIWidget>(name, parent);
		// The sprite name is set only on the child, which is named after the parent plus "
		// Sprite"; the parent widget has no sprite of its own.
		Add<UISprite>(name + " Sprite", w.transform).spriteName = sprite;
		return w;
	}

	/// <summary>
	/// Builds a screen root: a UIPanel when panel is true, and an AndroidBack with the Event action
	/// when back is true. The screen component T is added last, so those components are already on
	/// the object when T arrives.
	/// </summary>
	static T Screen<T>(string name, Transform parent, bool back = true, bool panel = false) where T : Component
	{
		var go = Go(name, parent);
		if (panel) go.AddComponent<UIPanel>();
		if (back) go.AddComponent<AndroidBack>().action = AndroidBack.AndroidActions.Event;
		return go.AddComponent<T>();
	}

	static UIWidget[] Widgets(string name, Transform parent, int count)
	{
		var list = new UIWidget[count];
		// The widgets are UISprites but returned as UIWidget; with count 20 they are named "name
		// 0" to "name 19", and count 0 gives an empty array.
		for (int i = 0; i < count; i++) list[i] = Add<UISprite>(name + " " + i, parent);
		return list;
	}

	static ScreenSideMenu SideMenu(string name, Transform parent)
	{
		// Builds a side menu: a background texture, a UIGrid list of buttons, and a drag view on
		// the menu root.
		var menu = Add<ScreenSideMenu>(name, parent);
		Transform t = menu.transform;
		menu.background = Add<UITexture>("Background", t);
		menu.list = Add<UIGrid>("List", t);
		// Off the screen's right edge until the screen slides left to open the menu.
		menu.list.transform.localPosition = new Vector3(450, 0, 0);
		Transform l = menu.list.transform;
		// These list buttons keep the default width of 200, and each one's onClick calls the menu
		// method of the same purpose.
		menu.btnUnlock = Button<UISprite>("Unlock", l, menu.ClickUnlock);
		menu.btnMaster = Button<UISprite>("Master", l, menu.ClickMastermode);
		menu.btnRestore = Button<UISprite>("Restore", l, menu.ClickRestorePurchases);
		menu.btnRate = Button<UISprite>("Review", l, menu.ClickReview);
		menu.btnFacebook = Button<UISprite>("Facebook", l, menu.ClickFacebook);
		// Effects and Music are created without a click callback; their delegate is then added by
		// target and method name, and each gets a Radio sprite child.
		menu.btnEffects = Button<UIWidget>("Effects", l);
		menu.btnEffects.GetComponent<UIButton>().onClick.Add(new EventDelegate(menu, "SoundEffectSwap", false));
		Add<UISprite>("Radio", menu.btnEffects.transform);
		menu.btnMusic = Button<UIWidget>("Music", l);
		menu.btnMusic.GetComponent<UIButton>().onClick.Add(new EventDelegate(menu, "SoundMusicSwap", false));
		Add<UISprite>("Radio", menu.btnMusic.transform);
		// The language array order is English first, then Svenska.
		menu.btnLanguages = new UIWidget[] {
			Button<UIWidget>("English", l, menu.ClickLanguageEN),
			Button<UIWidget>("Svenska", l, menu.ClickLanguageSE) };
		// Every language button gets its own Radio sprite child, like the two sound toggles.
		foreach (UIWidget b in menu.btnLanguages) Add<UISprite>("Radio", b.transform);
		// These two buttons are not stored in any menu field; their onClick delegates are their
		// only link to the menu.
		Button<UISprite>("Get in touch", l, menu.ClickGetInTouch);
		Button<UISprite>("Clear progress", l, menu.ClickClearProgress);
		// The drag view sits on the menu root, beside the list rather than inside it.
		Add<UIDragScrollView>("Drag", t);
		return menu;
	}

	/// <summary>Scene 0, in an order in which each Awake finds what it needs.</summary>
	public static void Build()
	{
		// The MainCamera tag lets Camera.main find this camera. An orthographicSize of 1 is the
		// half-height that Program.InView compares positions against.
		var camera = Add<Camera>("Main Camera", null);
		camera.tag = "MainCamera";
		camera.orthographicSize = 1f;

		var uiRoot = Go("UI Root", null);
		// A scale of 1/960 turns design pixels into world units. A widget 960 px above the centre
		// lands 1 world unit up, which is the top edge of the view.
		uiRoot.transform.localScale = new Vector3(1f / 960f, 1f / 960f, 1f);
		Transform ui = uiRoot.transform;

		// Screens first: GameLogic hides them in its Awake.
		var master = Screen<ScreenMaster>("ScreenMaster", ui, true, true);
		// The Default and TV roots each hold a separate set of twenty rocket widgets.
		master.widgetDefault = Go("Default", master.transform);
		master.widgetTV = Go("TV", master.transform);
		master.widgetTVTitle = Go("TV Title", master.transform);
		master.masterRocketsDefault = Widgets("Master Rocket", master.widgetDefault.transform, 20);
		master.masterRocketsTV = Widgets("Master Rocket TV", master.widgetTV.transform, 20);
		master.masterRocketsList = new List<Transform>();
		// i steps by 2, so the list takes default rockets 0, 2, …, 18, which is ten transforms.
		for (int i = 0; i < 20; i += 2) master.masterRocketsList.Add(master.masterRocketsDefault[i].transform);
		Button<UISprite>("Swap mode", master.widgetDefault.transform, master.ClickSwapMode);
		Button<UISprite>("Close", master.widgetDefault.transform, master.ClickClose);

		// ScreenHome gets the default AndroidBack and no UIPanel.
		var home = Screen<ScreenHome>("ScreenHome", ui);
		Transform h = home.transform;
		home.widgetDefault = Go("Default", h);
		home.widgetTV = Go("TV", h);
		Transform hd = home.widgetDefault.transform;
		// The menu button is 120 wide, so its collider is 120 × 120.
		var menuButton = Button<UISprite>("Menu", hd, home.ClickMenu, 120);
		home.btnMenu = new UIWidget[] { menuButton };
		// Start spans the 1080-wide design screen with a 1080 × 120 collider.
		home.btnStart = new UIWidget[] { Button<UIWidget>("Start", hd, home.ClickStart, 1080) };
		home.imgLogo = new UIWidget[] { Add<UISprite>("Logo", hd) };
		// Arrow is the only home widget that carries its sprite on a child, made with WithSprite.
		home.imgArrow = new UIWidget[] { WithSprite("Arrow", hd, "g_home-arrow-0") };
		home.imgScoreSaved = new UIWidget[] { Add<UISprite>("Saved", hd) };
		home.imgScoreTop = new UIWidget[] { Add<UISprite>("Top", hd) };
		// The score labels are nested under their background sprites rather than placed directly
		// on the Default root.
		home.txtScoreSaved = new UIWidget[] { Label("Saved Score", home.imgScoreSaved[0].transform) };
		home.txtScoreTop = new UIWidget[] { Label("Top Score", home.imgScoreTop[0].transform) };
		home.txtTap = new UIWidget[] { Label("Tap", hd) };
		home.txt99 = new UILabel[] { Label("99", hd) };
		home.txtMastermode = new UIWidget[] { Label("Master mode", hd, "MASTER MODE") };
		home.backgroundLines = new Background[] { Add<Background>("Background Lines", hd) };
		Add<UITexture>("Background Item", hd).gameObject.AddComponent<BackgroundItem>();
		// One side menu object fills both bgMenu and sideMenu; BuildGDPR later adds a privacy
		// button to its list.
		home.bgMenu = home.sideMenu = SideMenu("SideMenu Home", h);

		var hud = Screen<ScreenHUD>("ScreenHUD", ui);
		hud.txtScore = Label("Score", hud.transform);
		hud.btnPause = Button<UISprite>("Pause", hud.transform, hud.ClickPause);
		// The full-width tap area is kept in no field; only its onClick links it to ClickTrigger.
		Button<UIWidget>("Tap area", hud.transform, hud.ClickTrigger, 1080);

		// ScreenPause gets both a UIPanel and an AndroidBack.
		var pause = Screen<ScreenPause>("ScreenPause", ui, true, true);
		pause.btn = Button<UISprite>("Resume", pause.transform, pause.ClickHide);
		pause.txtInfo = Label("Info", pause.transform);

		var score = Screen<ScreenScore>("ScreenScore", ui);
		Transform s = score.transform;
		score.widgetDefault = Go("Default", s);
		score.widgetTV = Go("TV", s);
		Transform sd = score.widgetDefault.transform;
		var startBg = Add<UITexture>("Start Background", sd);
		startBg.width = 1080;
		// startBg holds the texture's GameObject, not the widget.
		score.startBg = new GameObject[] { startBg.gameObject };
		score.txtScore = new UILabel[] { Label("Score", sd) };
		score.bgScore = new UIWidget[] { Add<UISprite>("Score Background", sd) };
		score.txtScoreTop = new UILabel[] { Label("Best", score.bgScore[0].transform) };
		score.txtInfo = new UILabel[] { Label("Feedback", sd) };
		score.txtInfoNewBest = new UILabel[] { Label("New best", sd, "NEW BEST!") };
		score.bgScoreNewBest = new UIWidget[] { Add<UISprite>("New Best Background", sd) };
		score.line = Add<UISprite>("Line", sd);
		score.gridMainButtons = Add<UIGrid>("Buttons", sd);
		Transform grid = score.gridMainButtons.transform;
		// The order is Play again, Continue, Restart, Master, and both Play again and Restart call
		// PlayRestart. Index 0 gets the PLAY AGAIN label and index 1 the video icon below.
		score.btnList = new UIWidget[] {
			Button<UISprite>("Play again", grid, score.PlayRestart),
			Button<UISprite>("Continue", grid, score.PlayContinue),
			Button<UISprite>("Restart", grid, score.PlayRestart),
			Button<UISprite>("Master", grid, score.ClickShowMastermode) };
		score.labelPlayAgain1 = new UILabel[] { Label("Play again", score.btnList[0].transform, "PLAY AGAIN") };
		score.btnListVideoIcon = Add<UISprite>("Video icon", score.btnList[1].transform);
		score.btnUnlock = Button<UISprite>("Unlock", sd, score.ClickUnlock);
		score.btnMenu = new UIWidget[] { Button<UISprite>("Menu", sd, score.ClickMenu, 120) };
		// The 1080-wide overlay calls ClickMenuClose, so a tap anywhere in its 1080 × 120 box
		// closes the menu.
		score.btnMenuOverlay = Button<UIWidget>("Menu overlay", sd, score.ClickMenuClose, 1080);
		// The score screen gets ten rockets per root, against twenty on ScreenMaster.
		score.masterRocketsDefault = Widgets("Master Rocket", sd, 10);
		score.masterRocketsTV = Widgets("Master Rocket TV", score.widgetTV.transform, 10);
		score.bgMenu = score.sideMenu = SideMenu("SideMenu Score", s);

		// back is false, so ScreenAD has no AndroidBack component.
		var ad = Screen<ScreenAD>("ScreenAD", ui, false);
		Transform a = ad.transform;
		ad.btnClose = Button<UISprite>("Close", a, ad.CloseAds);
		ad.adOffline = Add<UISprite>("Offline ad", a);
		ad.txtLoading = Label("Loading", a, "Loading...");
		ad.txtCounter = Label("Counter", ad.adOffline.transform);
		ad.grid = Add<UIGrid>("Ads", ad.adOffline.transform);
		// The four ad buttons are stored as their GameObjects and sit inside the offline ad's
		// grid.
		ad.adFirstLetter = Button<UISprite>("First Letter", ad.grid.transform, ad.ClickAdFirst).gameObject;
		ad.adPebble = Button<UISprite>("Pebble", ad.grid.transform, ad.ClickAdPebble).gameObject;
		ad.adPukk = Button<UISprite>("Pukk", ad.grid.transform, ad.ClickAdPukk).gameObject;
		ad.adAZ = Button<UISprite>("AZ", ad.grid.transform, ad.ClickAdAZ).gameObject;

		// ScreenADEnd has a UIPanel but no AndroidBack; its only button is a full-width Close.
		var adEnd = Screen<ScreenADEnd>("ScreenADEnd", ui, false, true);
		Button<UIWidget>("Close", adEnd.transform, adEnd.CloseScreen, 1080);

		var complete = Screen<ScreenComplete>("ScreenComplete", ui, false);
		Transform c = complete.transform;
		complete.widgetDefault = Go("Default", c);
		complete.widgetTV = Go("TV", c);
		Transform cd = complete.widgetDefault.transform;
		complete.txtScore = new UILabel[] { Label("Score", cd) };
		complete.txtInfo = new UILabel[] { Label("Info", cd) };
		complete.bgScore = new UIWidget[] { Add<UISprite>("Score Background", cd) };
		complete._grid = Add<UIGrid>("Buttons", cd);
		Transform cg = complete._grid.transform;
		complete.btnMaster = new UIWidget[] { Button<UISprite>("Master mode", cg, complete.Mastermode) };
		// Restart and Close both call ResetGame.
		complete._btnRestart = Button<UISprite>("Restart", cg, complete.ResetGame);
		complete._btnEmail = Button<UISprite>("Email", cg, complete.Email);
		complete._btnRate = Button<UISprite>("Rate", cg, complete.RateApp);
		complete._btnClose = Button<UISprite>("Close", cg, complete.ResetGame);

		var buyBlock = Screen<ScreenBuyBlock>("ScreenBuyBlock", ui, false, true);
		Add<UITexture>("Block", buyBlock.transform);

		var plate = Add<BackgroundPlate>("BackgroundPlate", ui);
		// The UITexture is added after BackgroundPlate, on the same object.
		plate.gameObject.AddComponent<UITexture>();

		// Before GameLogic: it reads the blocks before GameLogic disables them.
		var logicGo = Go("GameLogic", null);
		// The blocks become children of the GameLogic object before GameLogic itself is attached;
		// the returned array is not kept.
		Levels.Build(logicGo.transform);
		var creator = Add<BlocksCreator>("BlocksCreator", null);
		var saver = Add<ClusterPositionSaverScript>("ClusterPositionSaver", null);
		// BlocksCreator and the position saver already exist when GameLogic is added.
		var logic = logicGo.AddComponent<GameLogic>();
		logic.levelBetweenAd = 3;
		// The intro AudioSource sits on the same object as GameLogic.
		logic.intro = logicGo.AddComponent<AudioSource>();
		// The saver is linked to the blocks' parent, the creator and GameLogic only after all
		// three exist.
		saver.Blocks = logicGo;
		saver.bCreator = creator;
		saver.logic = logic;

		var explosion = Add<CompleteExplosion>("CompleteExplosion", null);
		// Six explosions are made, each with its own ParticleSystem. ClusterExplosion gathers
		// particles with GetComponentsInChildren, which also includes its own object.
		for (int i = 0; i < 6; i++)
		{
			var e = Add<ClusterExplosion>("Explosion " + i, explosion.transform);
			e.gameObject.AddComponent<ParticleSystem>();
		}

		Add<PurchaseLogicNew>("PurchaseLogic", null);

		var audio = Add<PrefabAudioManager>("PrefabAudioManager", null);
		// The clips are created with names only, since the art and sound are blank.
		audio.click = AudioClip.Create("click");
		audio.rocket = AudioClip.Create("rocket");
		audio.gameWin = AudioClip.Create("gameWin");
		audio.gameSuccess = AudioClip.Create("gameSuccess");
		audio.gameFail = AudioClip.Create("gameFail");
		audio.explosion = new AudioSource[3];
		// Three explosion sources are children of the manager, with clips named explosion0 to
		// explosion2.
		for (int i = 0; i < 3; i++)
		{
			audio.explosion[i] = Add<AudioSource>("Explosion " + i, audio.transform);
			audio.explosion[i].clip = AudioClip.Create("explosion" + i);
		}

		var music = Go("Music", null);
		// The music AudioSource is added before MusicBackgroundSwap.
		music.AddComponent<AudioSource>().clip = AudioClip.Create("music");
		music.AddComponent<MusicBackgroundSwap>();

		Add<ResolutionLocker>("ResolutionLocker", null);
		// This runs after both side menus exist, because BuildGDPR adds buttons to their lists.
		BuildGDPR(ui, home, score);
		Add<DebugController>("DebugController", null);
		Add<TmpDebugRocketStart>("TmpDebugRocketStart", null).show = false;
		Add<App42PushLogic>("App42PushLogic", null);
	}

	static void BuildGDPR(Transform ui, ScreenHome home, ScreenScore score)
	{
		// Places the privacy manager under UI Root, holding a popup and two settings panels, all
		// created inactive.
		var gdpr = Add<GDPRManagerScript>("GDPRManager", ui);
		Transform g = gdpr.transform;
		gdpr.SH = home;
		gdpr.SC = score;
		gdpr.GDPRPopup = Go("GDPR Popup", g, false);
		Transform p = gdpr.GDPRPopup.transform;
		gdpr.titelPopup = Label("Title", p, "Trust matters to us");
		gdpr.infoPopup = Label("Info", p, "We have made a few settings on how we handle your privacy and collect data. We only collect data that helps us make your game better.\n\nThank you for playing!");
		gdpr.button1Popup = Button<UILabel>("Settings", p, gdpr.openPrivacySettings);
		gdpr.button1Popup.text = "Change settings";
		// Both popup buttons are UILabels, so their text is set through the returned widget.
		gdpr.button2Popup = Button<UILabel>("Play", p, gdpr.closePopupAndPlay);
		gdpr.button2Popup.text = "PLAY";

		gdpr.PrivacySetting = Go("Privacy Settings", g, false);
		gdpr.PrivacySetting2 = Go("Privacy Settings Score", g, false);
		// k 0 builds the panel for the home screen and k 1 the one for the score screen. Their
		// children are identical; only the Close callback and the destination fields differ.
		for (int k = 0; k < 2; k++)
		{
			Transform t = (k == 0 ? gdpr.PrivacySetting : gdpr.PrivacySetting2).transform;
			UILabel title = Label("Title", t, "Privacy settings");
			UILabel info1 = Label("Info 1", t, "Allow us to collect data that helps us analyse and improve the game.");
			UILabel info2 = Label("Info 2", t, "Allow the ad networks to collect data to show ads that may interest you. Without it, the ads shown are random.");
			UILabel b1 = Button<UILabel>("Analytics", t, gdpr.setAnalyticsAllowed);
			UILabel b2 = Button<UILabel>("Ads", t, gdpr.setGDPRConsent);
			b1.text = b2.text = "ON/OFF";
			UILabel more = Button<UILabel>("Read more", t, gdpr.readMore);
			more.text = "READ MORE";
			// The cast gives the conditional operator a delegate type to convert both method
			// groups to.
			Button<UISprite>("Close", t, k == 0 ? (EventDelegate.Callback)gdpr.closePrivacySettings : gdpr.closePrivacySettingsScore);
			// The four on/off marker objects are created active and hold no components.
			GameObject on1 = Go("Analytics On", t), off1 = Go("Analytics Off", t), on2 = Go("Ads On", t), off2 = Go("Ads Off", t);
			if (k == 0)
			{
				gdpr.titelPrivSettings = title; gdpr.info1PrivSettings = info1; gdpr.info2PrivSettings = info2;
				gdpr.button1PrivSettings = b1; gdpr.button2PrivSettings = b2; gdpr.readMorePrivSettings = more;
				gdpr.On1 = on1; gdpr.Off1 = off1; gdpr.On2 = on2; gdpr.Off2 = off2;
			}
			else
			{
				gdpr.titelPrivSettings2 = title; gdpr.info1PrivSettings2 = info1; gdpr.info2PrivSettings2 = info2;
				gdpr.button1PrivSettings2 = b1; gdpr.button2PrivSettings2 = b2; gdpr.readMorePrivSettings2 = more;
				gdpr.On1Score = on1; gdpr.Off1Score = off1; gdpr.On2Score = on2; gdpr.Off2Score = off2;
			}
		}
		// The privacy buttons go into the side-menu lists created by SideMenu, one list for home
		// and one for score.
		gdpr.sideMenuSettingsButton = Button<UILabel>("Privacy", home.sideMenu.list.transform, gdpr.openPrivacySettingsFromSideMenu);
		gdpr.sideMenuSettingsButton2 = Button<UILabel>("Privacy", score.sideMenu.list.transform, gdpr.openPrivacySettingsFromSideMenuScore);
		gdpr.sideMenuSettingsButton.text = gdpr.sideMenuSettingsButton2.text = "Privacy settings";
	}

	// ------------------------------------------------------------------ prefabs

	static void RegisterPrefabs()
	{
		// Single rockets use Rocket, while Double and Tripple use RocketMultiple; each passes its
		// matching rocket type.
		Host.Prefab("Rocket", go => RocketPrefab<Rocket>(go, Rocket.typeRocketDefault.Normal));
		Host.Prefab("Rocket Double", go => RocketPrefab<RocketMultiple>(go, Rocket.typeRocketDefault.Double));
		Host.Prefab("Rocket Tripple", go => RocketPrefab<RocketMultiple>(go, Rocket.typeRocketDefault.Tripple));
		for (int n = 0; n < 4; n++)
		{
			// size copies n so that each callback keeps its own value; the loop variable itself
			// would read 4 by the time the callbacks run.
			int size = n;
			Host.Prefab("Cluster " + n, go =>
			{
				go.tag = "Cluster";
				// Cluster n has a square collider of 60 + 20n: 60 for Cluster 0 and 120 for
				// Cluster 3.
				go.AddComponent<BoxCollider2D>().size = new Vector2(60 + 20 * size, 60 + 20 * size);
				go.AddComponent<Cluster>();
				// d runs from 0 to size, so Cluster n has n + 1 dots, which Cluster.Awake collects
				// with GetComponentsInChildren.
				for (int d = 0; d <= size; d++) Add<UISprite>("Dot " + d, go.transform).gameObject.AddComponent<ClusterDot>();
			});
		}
		// The explosion prefabs are numbered 1 to 3; there is no Cluster Explosion 0.
		for (int n = 1; n <= 3; n++)
			Host.Prefab("Cluster Explosion " + n, go =>
			{
				// There is one ParticleSystem on the root and one on a Sparks child, and
				// ClusterExplosion plays and stops both.
				go.AddComponent<ParticleSystem>();
				Add<ParticleSystem>("Sparks", go.transform);
				go.AddComponent<ClusterExplosion>();
			});
		Host.Prefab("Rocket Trail", go =>
		{
			go.AddComponent<ParticleSystem>();
			Add<ParticleSystem>("Smoke", go.transform);
			go.AddComponent<RocketTrail>();
		});
	}

	static void RocketPrefab<T>(GameObject go, Rocket.typeRocketDefault type) where T : Rocket
	{
		// Rigidbody2D, a 40 × 40 collider and a Renderer are added before the rocket component T.
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
		go.AddComponent<Renderer>();
		var rocket = go.AddComponent<T>();
		rocket._rocketType = type;
		rocket.shipActiveSprite = Add<UISprite>("Ship Active", go.transform);
		rocket.shipInactiveSprite = Add<UISprite>("Ship Inactive", go.transform);
		// shipActive and shipInactive are the GameObjects of the same two sprites.
		rocket.shipActive = rocket.shipActiveSprite.gameObject;
		rocket.shipInactive = rocket.shipInactiveSprite.gameObject;
		rocket.shipRing = Add<UISprite>("Ring", go.transform).gameObject;
	}
}
