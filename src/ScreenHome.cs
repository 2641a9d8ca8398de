/*
 * Runs the home screen: it shows saved and top scores, counts a label from 0 to 99, slides an
 * arrow in, blinks the tap prompt, and slides the whole screen sideways to reveal a side menu.
 * Awake caches the first element of each widget array and hooks the side menu's close event. Start
 * waits for the background item, then computes how far the screen slides for the menu. ScreenIndex
 * reports transitionIndex: 0 while shown, 1 once start is clicked, 2 after the hide animation
 * ends. The flags clickBlock, inTransition and isMenuOpen keep input out while tweens run.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class ScreenHome : MonoBehaviour, IScreens
{
	// spread menus
	public ScreenSideMenu bgMenu;

	public GameObject widgetDefault;
	public GameObject widgetTV;

	public UIWidget[] btnMenu;
	public UIWidget[] btnStart;

	public UIWidget[] imgLogo;
	public UIWidget[] imgArrow;
	public UIWidget[] imgScoreSaved;
	public UIWidget[] imgScoreTop; 
	public UIWidget[] txtScoreSaved;
	public UIWidget[] txtScoreTop;
	public UIWidget[] txtTap;
	public UILabel[] txt99;
	public UIWidget[] txtMastermode;
	public Background[] backgroundLines;

	// menu
	public ScreenSideMenu sideMenu;

	private UIWidget _btnMenu, _btnStart;

	private UIWidget _imgLogo, _imgArrow, _imgScoreSaved, _imgScoreTop, _txtScoreSaved, _txtScoreTop, _txtTap, _txtMastermode;
	private UILabel _txt99;
	private Background _backgroundLines;
	private ScreenMaster _sm;

	protected bool inTransition = false;
	protected bool outTransition = false;

	protected bool clickBlock = false;

	protected int transitionIndex = 0;
	private TweenAlpha animTap;
	private BackgroundItem bgLinesItem;

	private BackgroundPlate bgPlate;

	public bool InTransition() {
		return inTransition;
	}

	public bool OutTransition() {
		return outTransition;
	}

	public bool IsActive() {
		return this.gameObject.activeInHierarchy;
	}
	private void OnEnable(){
		StartCoroutine (fixScreen());
	}

	/// <summary>
	/// Waits one fixed update after enabling, then makes the widgets pixel-perfect and refreshes
	/// the ResolutionLocker, which must exist in the scene.
	/// </summary>
	IEnumerator fixScreen(){
		yield return new WaitForFixedUpdate ();
		retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect (this.gameObject);
		var rl = FindObjectOfType(typeof(ResolutionLocker)) as ResolutionLocker;
		rl.Refresh ();
	}

	private void Awake()
	{
		// Only element 0 of each array is used, so every array must be non-empty or Awake throws.
		_btnMenu = btnMenu[0];
		_btnStart = btnStart[0];
		_imgLogo = imgLogo[0];
		_imgArrow = imgArrow[0];
		_imgScoreSaved = imgScoreSaved[0];
		_imgScoreTop = imgScoreTop[0];
		_txtScoreSaved = txtScoreSaved[0];
		_txtScoreTop = txtScoreTop[0];
		_txtTap = txtTap[0];
		_txt99 = txt99[0];
		_txtMastermode = txtMastermode[0];
		_backgroundLines = backgroundLines[0];

		widgetDefault.SetActive(true);
		widgetTV.SetActive(false);

		// Resources.FindObjectsOfTypeAll also returns inactive objects, so the master screen is
		// found even while hidden. Without one, indexing [0] throws.
		_sm = Resources.FindObjectsOfTypeAll(typeof(ScreenMaster))[0] as ScreenMaster;

		Debug.Log ("screen size " + Screen.width + " x " + Screen.height);

		// register close function from side menu
		bgMenu.GetComponent<ScreenSideMenu> ().onCloseMenu += SwipeMenu;
		// The side menu starts inactive; ClickMenu activates it before it opens.
		bgMenu.gameObject.SetActive (false);
	}

	// Use this for initialization
	IEnumerator Start()
	{
		bgLinesItem = widgetDefault.GetComponentInChildren<BackgroundItem>();
		// Polls once per frame until a BackgroundItem child exists under widgetDefault.
		while (bgLinesItem == null)
		{
			yield return null;
			bgLinesItem = widgetDefault.GetComponentInChildren<BackgroundItem>();
		}
		bgLinesItem.Enable();

		bgPlate = FindObjectOfType(typeof(BackgroundPlate)) as BackgroundPlate;

		// wait for litter delay
		yield return null;

		// sideMenuMovePosition starts at 0, so the slide is minus the start button width plus the
		// menu collider width, and it never goes below -900. Example: width 800 and collider 120
		// give -680; width 1100 and collider 100 give -1000, which is clamped to -900.
		sideMenuMovePosition -= _btnStart.GetComponent<UIWidget>().width;
		sideMenuMovePosition += (int)_btnMenu.GetComponent<BoxCollider2D> ().size.x;
		if (sideMenuMovePosition < -900)
			sideMenuMovePosition = -900;

		// set the side bar width for puddle animation
		sideMenu.setWidth (sideMenuMovePosition * -1);

		float sideXpos = (_btnStart.GetComponent<UIWidget> ().width / 2f);
		// 1920 - 960 places the menu at y = 960.
		float sideYpos = 1920f - 960f;
		bgMenu.gameObject.transform.localPosition = new Vector3 (sideXpos, sideYpos, 0f);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		StartCoroutine(ShowNow());
	}

	protected virtual IEnumerator ShowNow()
	{
		inTransition = true;
		clickBlock = true;

		transitionIndex = 0;

		// The arrow sprite name ends in 0 in normal mode, or in the MasterIndexUtil index in
		// master mode.
		if (PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
		{
			_imgArrow.GetComponentInChildren<UISprite>().spriteName = "g_home-arrow-0";
		}
		else
		{

			int masterIndex = MasterIndexUtil.GetIndex();
			Debug.Log("master index: " + masterIndex);
			_imgArrow.GetComponentInChildren<UISprite>().spriteName = "g_home-arrow-" + masterIndex;
		}


		int scoreCurrent = PlayerPrefs.GetInt("SCORE_CURRENT", 0);
		int scoreTop = 0;

		if(PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
			scoreTop = PlayerPrefs.GetInt("SCORE_TOP", 0);
		else
			scoreTop = PlayerPrefs.GetInt("SCORE_TOP_MASTER", 0);

		_txtScoreSaved.GetComponent<UILabel>().text = scoreCurrent.ToString();
		_txtScoreTop.GetComponent<UILabel>().text = scoreTop.ToString();

		// Reset so the counter tween below starts visibly from 0.
		_txt99.text = "0";

		// set tap - goes here, for tvos layout
		_txtTap.GetComponent<UILabel>().text = LocalizationManager.GetTermTranslation("home_tap_tvos");
		yield return new WaitForSeconds(0.8f);

		_imgLogo.FadeIn(0.5f);
		_imgArrow.FadeIn(1.0f, 0.5f);
		_txt99.GetComponent<UIWidget>().FadeIn(0.5f);

		// iTween calls updateNumbers by name with values from 0 to 99 over 1.3 s. updateNumbers
		// truncates each value, so 42.7 shows as 42.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 99f, "time", 1.3f, "onupdate", "updateNumbers"));

		iTween.MoveTo(_imgArrow.gameObject, iTween.Hash("islocal", true, "y", 0, "time", 1.4f, "easetype", "easeInOutQuad"));

		yield return new WaitForSeconds(1.5f);

		// show menus
		_btnMenu.FadeIn(0.5f);

		// A score badge appears only for a score above zero. In master mode, the saved-score badge
		// is replaced by the mastermode label.
		if (scoreTop > 0)
			_imgScoreTop.FadeIn(0.5f);

		if (PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
		{
			if (scoreCurrent > 0)
				_imgScoreSaved.FadeIn(0.5f);
		}
		else
		{
			_txtMastermode.FadeIn(0.5f);
		}


		// Every time this alpha tween finishes, changeDirection waits 0.5 s and plays it the other
		// way, so the tap prompt keeps blinking until HideNow removes the handler and disables the
		// tween.
		animTap = TweenAlpha.Begin(_txtTap.gameObject, 0.5f, 1f, 0f);
		EventDelegate.Add(animTap.onFinished, changeDirection);

		yield return new WaitForSeconds(0.5f);

		gameObject.GetComponent<AndroidBack>().OnTrigger += OnAndroidBackTrigger;

		ButtonHelper.FixColors(_btnMenu.gameObject);

		inTransition = false;
		clickBlock = false;
	}

	private void updateNumbers (float val) {
		var v =(int)val;
		_txt99.text = v.ToString();
	}



	public void HideFirst()
	{
		if (!outTransition)
		{
			_btnMenu.FadeOut(0f);
			_imgLogo.FadeOut(0f);
			_imgArrow.FadeOut(0f);

			_imgScoreTop.FadeOut(0f);
			_imgScoreSaved.FadeOut(0f);

			_txtTap.FadeOut(0f);

			_txt99.GetComponent<UIWidget>().FadeOut(0f);
			_txtMastermode.FadeOut(0f);
		}
		outTransition = false;

		// The arrow is moved instantly to y -1500, so the next ShowNow tween to y 0 slides it up
		// from below.
		iTween.MoveTo(_imgArrow.gameObject, iTween.Hash("islocal", true, "y", -1500, "time", 0f ));

		gameObject.SetActive(false);
	}

	public void Hide()
	{
		StartCoroutine(HideNow());
	}

	protected virtual IEnumerator HideNow()
	{
		// An open side menu is closed first. ClickMenu returns early if clickBlock is already set,
		// so this runs before clickBlock is raised.
		if (isMenuOpen)
			ClickMenu ();

		outTransition = true;
		clickBlock = true;

		gameObject.GetComponent<AndroidBack>().OnTrigger -= OnAndroidBackTrigger;

		StopCoroutine("changeDirectionDelay");
		// animTap is only assigned once ShowNow reaches the tap tween, so this step relies on that
		// show having got that far.
		EventDelegate.Remove(animTap.onFinished, changeDirection);
		animTap.enabled = false;

		float hideTime = 0.5f;

		bgPlate.Show ();
		TweenAlpha.Begin(_txtTap.gameObject, hideTime, 0f, 0f);

		_btnMenu.FadeOut(hideTime);
		_imgLogo.FadeOut(hideTime);
		_imgScoreSaved.FadeOut(hideTime);
		_imgScoreTop.FadeOut(hideTime);
		_txtTap.FadeOut(hideTime);

		_txt99.GetComponent<UIWidget>().FadeOut(hideTime);
		_txtMastermode.FadeOut(hideTime);

		yield return new WaitForSeconds(0.2f);

		iTween.MoveTo(_imgArrow.gameObject, iTween.Hash("islocal", true, "y", 1500,  "time", 0.8f, "easetype", "easeInQuad" ));

		yield return new WaitForSeconds(0.3f);

		_imgArrow.FadeOut(hideTime);

		yield return new WaitForSeconds(hideTime);

		// Set to 2 before HideFirst deactivates the screen, so a caller polling ScreenIndex sees
		// the hide as finished.
		transitionIndex = 2;


		clickBlock = false;
		HideFirst();
	}

	private void changeDirection() {
		if (!outTransition)
			StartCoroutine(changeDirectionDelay());
	}
	private IEnumerator changeDirectionDelay() {
		yield return new WaitForSeconds(0.5f);
		// Checked again after the delay, so a blink queued before HideNow started does nothing
		// once the screen is hiding.
		if (!outTransition) {
			if (animTap.value == 1f)
				animTap.PlayReverse();
			else
				animTap.PlayForward ();
		}
	}

	public int ScreenIndex()
	{
		return transitionIndex;
	}

	private void OnTVTrigger(TVInput.TVInputActions key) {
		// TV input is ignored while the master screen is open on top of the home screen.
		if (_sm.IsActive())
			return;
		
		if (key == TVInput.TVInputActions.Menu) {
			if (isMenuOpen)
				SwipeMenu (true);
			else
				SwipeMenu (false);
			
		} else if (key == TVInput.TVInputActions.Tap) {
			if(!isMenuOpen)
				ClickStart ();
		}
	}
	private void OnAndroidBackTrigger() {
		if (_sm.IsActive())
			return;
		
		Debug.Log ("Android back: is menu open: " + isMenuOpen);

		if (isMenuOpen) {
			SwipeMenu (true);
		} else {
			// Back on the home screen with the menu closed quits the application.
			Application.Quit ();
		}
	}

	public void ClickStart()
	{
		Debug.Log ("Click:" + inTransition + ", bl: " + clickBlock + ", isMenuOpen: " + isMenuOpen);

		// Start is ignored during the show animation, a menu slide or a hide. If the menu is open,
		// the tap only closes it.
		if (inTransition || clickBlock)
			return;

		if (isMenuOpen == true) {
			ClickMenu ();
			return;
		}

		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.gameSuccess, SoundEffectChannels.Game, 0.2f);

		clickBlock = true;
		// clickBlock stays set until HideNow ends, so start fires only once per showing. The
		// caller reads 1 from ScreenIndex.
		transitionIndex = 1;
	}

	/// <summary>
	/// Acts only when the requested state differs from the current one, so repeated swipes in one
	/// direction never toggle the menu back.
	/// </summary>
	public void SwipeMenu(bool doClose) {
		if (doClose && isMenuOpen) {
			ClickMenu ();
		} else if (!doClose && !isMenuOpen) {
			ClickMenu ();
		}
	}

	bool isMenuOpen;
	int sideMenuMovePosition;

	public void ClickMenu() {
		if (inTransition || clickBlock)
			return;

		clickBlock = true;

		// The whole screen slides to x = sideMenuMovePosition (negative, to the left) to open, and
		// back to 0 to close. After 0.5 s iTween calls ClickMenuComplete by name, which clears
		// clickBlock and deactivates the menu after a close.
		int posX = 0;
		if (isMenuOpen) {
			
			posX = 0;
			isMenuOpen = false;
			bgMenu.MenuDisable ();
		} else {
			posX = sideMenuMovePosition;
			isMenuOpen = true;
			bgMenu.gameObject.SetActive (true);

			StartCoroutine(bgMenu.BeforeOpen ());
			bgMenu.MenuEnable ();
		}

		iTween.MoveTo (gameObject, iTween.Hash ("islocal", true, "x", posX, "time", 0.5f, "easetype", "easeInOutQuad", 
			"oncomplete", "ClickMenuComplete", "oncompletetarget", gameObject));
	}
	private void ClickMenuComplete() {
		clickBlock = false;
		if (!isMenuOpen) {
			bgMenu.gameObject.SetActive (false);
		}
	}
		
	public void DebugClearPrefs()
	{
		// Wipes all PlayerPrefs, destroys the resource pool and reloads scene 0.
		PlayerPrefs.DeleteAll();
		ResourcePool.Destroy();
		Application.LoadLevel(0);
	}

	public void DebugUnlockAds()
	{
		// Stores the UNLOCKED_AD flag, then restarts the same way as DebugClearPrefs.
		PlayerPrefs.SetInt("UNLOCKED_AD", 1);
		ResourcePool.Destroy();
		Application.LoadLevel(0);
	}
}
