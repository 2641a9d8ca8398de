/*
 * Side menu panel built from NGUI widgets. It shows or hides the master, unlock and restore
 * buttons, switches language, sound and music, resets progress, supports TV remote navigation and
 * reports fast horizontal swipes. Several click handlers share the clickBlock gate: a click closes
 * it, and either ReleaseClick reopens it after 0.5 seconds or a store callback does, so repeated
 * taps are ignored meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenSideMenu : MonoBehaviour
{
    public UITexture background;
    public UIWidget btnFacebook;
    
	public UIWidget btnUnlock;
	public UIWidget btnMaster;
	public UIWidget btnRestore;
	public UIWidget btnRate;
    
	public UIWidget btnEffects;
	public UIWidget btnMusic;
	
	public UIWidget[] btnLanguages;

    /// <summary>
    /// Starts true so no gated click counts before MenuEnable; MenuDisable sets it again.
    /// </summary>
    bool clickBlock = true;

    public delegate void OnClose(bool doClose);
    /// <summary>
    /// Raised by Update on a qualifying swipe: true for a rightward swipe, false for a leftward
    /// one.
    /// </summary>
    public event OnClose onCloseMenu = null;

    public UIGrid list;

	/// <summary>
	/// Index into list's children for TV navigation, kept within the child range.
	/// </summary>
	int posItemIndex = 0;
	/// <summary>
	/// -1 marks both positions as not yet measured; MenuEnable fills them on its first call.
	/// </summary>
	float posItemDeselect = -1;
	float posItemSelect = 0;
	
	ScreenMaster _sm;
	
    void Awake()
    {
        // Takes the first ScreenMaster returned by Resources.FindObjectsOfTypeAll, which also
        // includes inactive objects.
        _sm = (ScreenMaster)Resources.FindObjectsOfTypeAll(typeof(ScreenMaster))[0];

        // Drag scroll views under this panel, inactive ones included, are destroyed so the menu
        // list cannot be dragged.
        UIDragScrollView[] dragView = gameObject.GetComponentsInChildren<UIDragScrollView>(true);
        foreach (UIDragScrollView view in dragView)
        {
            Destroy(view);
        }
    }

    IEnumerator ReleaseClick()
    {
        yield return new WaitForSeconds(0.5f);
        clickBlock = false;
    }

    void OnTVTrigger(TVInput.TVInputActions key)
    {
		// TV input is ignored while the ScreenMaster screen is active.
		if(_sm.IsActive())
		{
			return;
		}
		
        if (key == TVInput.TVInputActions.dPadDown)
        {
			// Moving down clamps at the last child, and UpdateSelection runs only if the index
			// changed. Example: with 4 children and index 3, the index becomes 4 and is clamped
			// back to 3, so nothing updates.
			int temp = posItemIndex;
            posItemIndex++;
            if(posItemIndex >= list.GetChildList().Count)
            {
				posItemIndex =  list.GetChildList().Count-1;
            }
			
			if(posItemIndex != temp)
			{
				UpdateSelection();
			}
        }
        else if (key == TVInput.TVInputActions.dPadUp)
        {
            int temp = posItemIndex;
            posItemIndex--;
            if(posItemIndex < 0)
            {
                posItemIndex = 0;
            }
			
            if (posItemIndex != temp)
            {
                UpdateSelection();
            }
        }
        else if (key == TVInput.TVInputActions.Tap)
        {
            List<Transform> items = list.GetChildList();
            UIButton btn = items[posItemIndex].GetComponent<UIButton>();
            btn.OnClick();
        }
    }

    void UpdateSelection()
    {
    }

    public void MenuEnable()
    {
		// Measured once from the first language button; the selected position is that x plus 40.
		if(posItemDeselect == -1)
		{
			posItemDeselect = btnLanguages[0].transform.localPosition.x;
			posItemSelect = posItemDeselect + 40;
		}
        clickBlock = false;

        // Called with their default ignore=true, these only refresh the two icons without toggling
        // anything.
        SoundEffectSwap();
        SoundMusicSwap();
    }
    
    private void SocialComplete(bool success)
    {
    }
    
    /// <summary>
    /// Coroutine run before the menu opens. It syncs the language radio icons and shows the master
    /// button only when the MASTERMODE preference is nonzero. In the public free store it hides the
    /// store buttons; otherwise it fades the unlock button to match HasUnlocked.
    /// </summary>
    public IEnumerator BeforeOpen()
    {
		UpdateLanguage();
		
        if(PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
        {
            btnMaster.gameObject.SetActive(false);
        }
        else
        {
            btnMaster.gameObject.SetActive(true);
        }

        if(GameSettings.IsPublicFreeStore)
        {
		    NGUITools.SetActive(btnRestore.gameObject, false);
		    NGUITools.SetActive(btnUnlock.gameObject, false);
        }
        else
        {
            // This call also reopens clickBlock and unsubscribes UnlockComplete, which does
            // nothing when it was not subscribed.
            UnlockComplete(PurchaseLogicNew.Instance.HasUnlocked, true);
        }

        Debug.Log("Hide restore for android");
        // Runs after both branches, so the restore button ends up hidden either way.
        NGUITools.SetActive(btnRestore.gameObject, false);

        list.repositionNow = true;
        yield return null;
    }

    public void MenuDisable()
    {
        clickBlock = true;
    }

    public void setWidth(int width)
    {
        background.width = width;
    }

    public void ClickFacebook()
    {
    }

    public void ClickUnlock()
    {
	    Debug.Log("Click unlock: " + clickBlock);
        if(clickBlock || PurchaseLogicNew.Instance.HasUnlocked)
	    {
		    return;
	    }
	
	    // No ReleaseClick here: the gate stays closed until the store reports back through
	    // UnlockComplete.
	    clickBlock = true;
        SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
        PurchaseLogicNew.storeUnlockUpdateEvent += UnlockComplete;
        PurchaseLogicNew.Instance.PurchaseUnlockAds();
    }
    
    /// <summary>
    /// Store callback for the unlock purchase. It reopens clicks and unsubscribes itself so it
    /// fires once per attempt. It then fades the unlock button out when HasUnlocked is true or back
    /// in when not, reading HasUnlocked rather than the success argument.
    /// </summary>
    void UnlockComplete(bool success, bool skipLogs = false)
    {
	    clickBlock = false;

	    bool unlocked = PurchaseLogicNew.Instance.HasUnlocked;

        PurchaseLogicNew.storeUnlockUpdateEvent -= UnlockComplete;

        if(unlocked)
	    {
            if(!skipLogs)
            {
            }

            NGUIExtension.FadeTo(btnUnlock.GetComponent<UIWidget>(), 0.2f, 0.3f, 0.0f);
	    }
	    else
	    {
            if(!skipLogs)
            {
            }

            NGUIExtension.FadeIn(btnUnlock.GetComponent<UIWidget>(), 0.3f);
	    }
    }

    public void ClickMastermode()
    {
        if(clickBlock) {
            return;
        }
        clickBlock = true;
        StartCoroutine(ReleaseClick());
        SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
		
		GameLogic _gameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
		_gameLogic.ShowMaster();
    }

    public void ClickGetInTouch()
    {
        SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);

        // The URL comes from a localization term, so it can differ by language.
        string link = I2.Loc.LocalizationManager.GetTermTranslation("midavik_link");
	    Application.OpenURL(link);
    }

    public void ClickClearProgress()
    {
        SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);

        string title = I2.Loc.LocalizationManager.GetTermTranslation("reset_title");
        string body = I2.Loc.LocalizationManager.GetTermTranslation("reset_body");
        string ok = I2.Loc.LocalizationManager.GetTermTranslation("reset_btn_ok");
        string cancel = I2.Loc.LocalizationManager.GetTermTranslation("reset_btn_cancel");

        string[] buttons = {ok, cancel};

        NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, body, buttons, ClearProgress);
    }

    private void ClearProgress(string msg)
    {
        Debug.Log("click: " + msg);
        // The pressed button's text is compared with the same translated OK term, so the match
        // relies on the current language's wording.
        if(msg == I2.Loc.LocalizationManager.GetTermTranslation("reset_btn_ok"))
        {
            // The unlock flag is captured before PlayerPrefs.DeleteAll and assigned back
            // afterwards, so the reset keeps it.
            bool unlocked = PurchaseLogicNew.Instance.HasUnlocked;

            PlayerPrefs.DeleteAll();

            PurchaseLogicNew.Instance.HasUnlocked = unlocked;
		
		    GameLogic _gameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
		    _gameLogic.ResetGame(false);

            HelperUtil.UpdateAdIndex();
        }
    }

	public void ClickLanguageEN()
	{
		Debug.Log("Click lang en, block: " + clickBlock);
		if(clickBlock)
		{
			return;
		}
		clickBlock = true;
		StartCoroutine(ReleaseClick());
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
		
		string lang = "English";
		
		UpdateLanguage(lang);
	}

	public void ClickLanguageSE()
	{
		Debug.Log("Click lang se, block: " + clickBlock);
		if(clickBlock)
		{
			return;
		}
		clickBlock = true;
		StartCoroutine(ReleaseClick());
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
		
		string lang = "Swedish";
		
		UpdateLanguage(lang);
	}
	
	/// <summary>
	/// Reads the saved LANGUAGE preference, or applies setLanguage through ChangeLanguage when one
	/// is given. It then maps the name to a radio index: English 0, Swedish 1, and any other name
	/// 0. Example: UpdateLanguage("Swedish") gives button 1 the on sprite and every other button
	/// the off sprite.
	/// </summary>
	void UpdateLanguage(string setLanguage = null)
	{
		string activeLanguage = PlayerPrefs.GetString("LANGUAGE");
		
		if(setLanguage != null)
		{
			activeLanguage = setLanguage;
			ChangeLanguage.setLanguage(activeLanguage);
		}
		
		int setLanguageIndex = 0;
		
		switch (activeLanguage)
		{
			case "English":
				setLanguageIndex = 0;
				break;
			case "Swedish":
				setLanguageIndex = 1;
				break;
		}
		
		Debug.Log("Update language: " + setLanguage + ", " + activeLanguage);
		
		for(int i = 0; i < btnLanguages.Length; i++)
		{
			bool isSelectedIndex = i == setLanguageIndex;
			btnLanguages[i].GetComponentInChildren<UISprite>().spriteName = isSelectedIndex ? "g_home-radio-on" : "g_home-radio-off";
		}
	}

    public void ClickReview()
    {
        SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);
        NPBinding.Utility.RateMyApp.AskForReviewNow();
    }

    public void ClickRestorePurchases()
    {
	    Debug.Log("ClickRestorePurchases " + clickBlock);
        if(clickBlock)
        {
            return;
        }
        clickBlock = true;
        SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.click, SoundEffectChannels.Game, 0.2f);

        PurchaseLogicNew.storeUnlockUpdateEvent += UnlockCompleteRestore;
        PurchaseLogicNew.Instance.RestorePurchases();
    }

    /// <summary>
    /// Unlike UnlockComplete, this picks the fade from the success argument, not from HasUnlocked.
    /// </summary>
    void UnlockCompleteRestore(bool success, bool skipLogs)
    {
	    clickBlock = false;
        PurchaseLogicNew.storeUnlockUpdateEvent -= UnlockCompleteRestore;
        if(success)
	    {
            NGUIExtension.FadeTo(btnUnlock.GetComponent<UIWidget>(), 0.2f, 0.3f, 0.0f);
	    }
	    else
	    {
            NGUIExtension.FadeIn(btnUnlock.GetComponent<UIWidget>(), 0.3f);
	    }
    }

    /// <summary>
    /// With ignore true (the default) it only refreshes the icon. With false it takes the click
    /// gate, flips MUSIC_EFFECTS between 0 and 1 and passes the result to SetChannelsMuted. The
    /// icon shows the on sprite when the stored value is 0.
    /// </summary>
    public void SoundEffectSwap(bool ignore = true)
    {
        if(!ignore)
        {
            if(clickBlock) {
                return;
            }
            clickBlock = true;
            StartCoroutine(ReleaseClick());
            int soundEffectEnabled = PlayerPrefs.GetInt("MUSIC_EFFECTS", 0);
            if(soundEffectEnabled == 0)
            {
                soundEffectEnabled = 1;
            }
            else
            {
                soundEffectEnabled = 0;
            }
            PlayerPrefs.SetInt("MUSIC_EFFECTS", soundEffectEnabled);

            SoundEffectPlayer.Instance.SetChannelsMuted(soundEffectEnabled == 0);
        }

        bool isEnabled = PlayerPrefs.GetInt("MUSIC_EFFECTS", 0) == 0 ? true : false;
        btnEffects.GetComponentInChildren<UISprite>().spriteName = isEnabled ? "g_home-radio-on" : "g_home-radio-off";
    }

    /// <summary>
    /// With ignore false the toggle itself is left to MusicBackgroundSwap.Swap; the icon then reads
    /// MUSIC_SOUND, showing the on sprite when it is 0.
    /// </summary>
    public void SoundMusicSwap(bool ignore = true)
    {
        if(!ignore)
        {
            if(clickBlock) {
                return;
            }
            clickBlock = true;
            StartCoroutine(ReleaseClick());
            MusicBackgroundSwap backgroundMusic = (MusicBackgroundSwap)FindObjectOfType(typeof(MusicBackgroundSwap));
            backgroundMusic.Swap();
        }

        bool isEnabled = PlayerPrefs.GetInt("MUSIC_SOUND", 0) == 0 ? true : false;
        btnMusic.GetComponentInChildren<UISprite>().spriteName = isEnabled ? "g_home-radio-on" : "g_home-radio-off";
    }

    void Update()
    {
        // The Ended check runs before the Began check, so it uses the start position and time
        // recorded for the touch on an earlier frame. A swipe counts when it covers over 200
        // pixels at over 1000 pixels per second; for example, 300 pixels in 0.2 seconds gives 1500
        // and fires. Rightward swipes pass true, leftward ones false, and a purely vertical one
        // neither.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                Vector2 currentPosition = Input.GetTouch(0).position;
                Vector2 Distance = currentPosition - swipeStartPosition;
                float disf = Mathf.Sqrt (Mathf.Pow (Distance.x, 2) + Mathf.Pow (Distance.y, 2));
                float anglef = Mathf.Atan (Distance.y / Distance.x) * Mathf.Rad2Deg;
                float timePassed = Time.time - swipeStartTime;
                float speed = disf/timePassed;
                if (swipeStartPosition.x < currentPosition.x)
                {
                    if (anglef < 0)
                    {
                        anglef *= 1;
                    }
                    if (disf > 200  && speed > 1000 && onCloseMenu != null)
                    {
                        onCloseMenu(true);
                    }
                } 
                else if (swipeStartPosition.x > currentPosition.x)
                {
                    if (anglef < 0)
                    {
                        anglef *= 1;
                    }
                    if (disf > 200  && speed > 1000 && onCloseMenu != null)
                    {
                        onCloseMenu(false);
                    }
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                swipeStartPosition = Input.GetTouch(0).position;
                swipeStartTime = Time.time;
            }
        }
    }

    Vector2 swipeStartPosition;
    float swipeStartTime;
}
