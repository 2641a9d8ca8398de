/*
 * Runs the privacy consent flow. On start it translates the popup and settings labels, then shows
 * the consent popup once if consent has not been saved, and records in PlayerPrefs that it was
 * shown. Two PlayerPrefs flags, AnalyticsAllowed and GDPRConsent, hold the choices. The toggle
 * methods flip them, and each change ends in setPrivacyButtons, which copies both flags onto the
 * On/Off objects of the home and score settings panels. Consent changes are also passed to
 * AdManager.SetConsentGiven, and the side-menu openers first call ClickMenu on ScreenHome or
 * ScreenScore.
 */
using UnityEngine;
using Tapdaq;

public class GDPRManagerScript : MonoBehaviour {

    public bool no = false;
    public bool yes = true;

    public GameObject GDPRPopup;
    public GameObject PrivacySetting;

    public ScreenHome SH;
    public ScreenScore SC;

    /// <summary>
    /// The On/Off pairs show analytics (1) and ad consent (2) on the home settings panel; after
    /// setPrivacyButtons exactly one object of each pair is active.
    /// </summary>
    public GameObject On1, Off1;
    public GameObject On2, Off2;

    public UILabel titelPopup, infoPopup, button1Popup, button2Popup;
    public UILabel titelPrivSettings, info1PrivSettings, info2PrivSettings, button1PrivSettings, button2PrivSettings, readMorePrivSettings, sideMenuSettingsButton;

    /// <summary>
    /// PrivacySetting2 is the settings panel opened from the score screen, with its own labels.
    /// </summary>
    public GameObject PrivacySetting2;
    public UILabel titelPrivSettings2, info1PrivSettings2, info2PrivSettings2, button1PrivSettings2, button2PrivSettings2, readMorePrivSettings2, sideMenuSettingsButton2;

    /// <summary>
    /// These pairs mirror On1/Off1 and On2/Off2 on the score panel and are always set together with
    /// them.
    /// </summary>
    public GameObject On1Score, Off1Score;
    public GameObject On2Score, Off2Score;

	// Use this for initialization
	public void Start () {
        LocalizeGDPRLabels();
        bool ignoreGDPR = RemoteSettings.GetBool("ignoreGDPR");
        if (!RemoteSettings.GetBool("varIsEuropeanUnion"))
        {
            ignoreGDPR = true;
            Debug.Log("Device is outside of europe");
        }
        ignoreGDPR = false;
        if (!ignoreGDPR)
        {
            // A key that was never written reads as 0, so a first launch skips this branch.
            if (PlayerPrefs.GetInt("GDPRConsent") == 1)
            {
                //We've seen the popup and have given our consent. Nothing should have to happen here. 
                //We can not (and should not) go back and get consent for the user unless they went into the game-settings and want to change their choice.
                this.GDPRPopup.SetActive(false);
                Debug.Log("gdpr is already set to give consent");
            }
            else if (PlayerPrefs.GetInt("HaveShownGDPR") == 0)
            {
                //Popup hasn't been shown yet. Show it once; PLAY stores the default choices.
                this.GDPRPopup.SetActive(true);

                // The flag is stored at once, so a later start with consent still 0 leaves the
                // popup as it is instead of showing it again.
                PlayerPrefs.SetInt("HaveShownGDPR", 1); //GDPR Popup has been shown
                Debug.Log("Hasn't shown popup yet so showing it now.");
                // On a fresh install both stored flags are 0, so both toggles show off until PLAY
                // or a toggle sets them.
                setPrivacyButtons();
            }
        }
	}
    public void openPrivacySettings()
    {
        this.GDPRPopup.SetActive(false);
        // The toggles are refreshed before the panel becomes visible, so it opens showing the
        // stored values.
        setPrivacyButtons();
        PrivacySetting.SetActive(true);
    }

    public void openPrivacySettingsFromSideMenu()
    {
        SH.ClickMenu();
        this.GDPRPopup.SetActive(false);
        setPrivacyButtons();
        PrivacySetting.SetActive(true);
    }
    /// <summary>
    /// The score panel is separate from the popup, so GDPRPopup is not touched here.
    /// </summary>
    public void openPrivacySettingsFromSideMenuScore()
    {
        SC.ClickMenu();
        setPrivacyButtons();
        PrivacySetting2.SetActive(true);
    }
    public void closePrivacySettings()
    {
        this.GDPRPopup.SetActive(false);
        PrivacySetting.SetActive(false);
    }
    public void closePrivacySettingsScore()
    {
        PrivacySetting2.SetActive(false);
    }

    /// <summary>
    /// Flips AnalyticsAllowed between 0 and 1. An unset key counts as 0, so the first tap turns it
    /// on. Only the stored flag changes here.
    /// </summary>
    public void setAnalyticsAllowed()
    {
            if (PlayerPrefs.GetInt("AnalyticsAllowed") == 0)
            {
                PlayerPrefs.SetInt("AnalyticsAllowed", 1);
            }
            else
            {
                PlayerPrefs.SetInt("AnalyticsAllowed", 0);
            }

            setPrivacyButtons();
    }
    /// <summary>
    /// Flips GDPRConsent. A value of 0 or no value becomes 1, with true passed to AdManager; a
    /// value of 1 becomes 0, with false. The SDK is told before the stored value changes, and the
    /// toggles are redrawn after.
    /// </summary>
    public void setGDPRConsent()
    {
            bool consent = false;
            if (PlayerPrefs.GetInt("GDPRConsent") == 0)
            {
                consent = true;
                Debug.Log("ConsentButoon pushed");
                AdManager.SetConsentGiven(consent);
                PlayerPrefs.SetInt("GDPRConsent", 1);
            }
            else
            {
                consent = false;
                Debug.Log("ConsentButoon pushed");
                AdManager.SetConsentGiven(consent);
                PlayerPrefs.SetInt("GDPRConsent", 0);
            }

            setPrivacyButtons();
    }

    /// <summary>
    /// Any nonzero stored value shows as on; 0 or no value shows as off.
    /// </summary>
    public void setPrivacyButtons()
    {
        if (PlayerPrefs.GetInt("AnalyticsAllowed") == 0)
        {
            On1.SetActive(false);
            Off1.SetActive(true);

            On1Score.SetActive(false);
            Off1Score.SetActive(true);
        }
        else
        {
            On1.SetActive(true);
            Off1.SetActive(false);

            On1Score.SetActive(true);
            Off1Score.SetActive(false);
        }
        if (PlayerPrefs.GetInt("GDPRConsent") == 0)
        {
            On2.SetActive(false);
            Off2.SetActive(true);

            On2Score.SetActive(false);
            Off2Score.SetActive(true);
        }
        else
        {
            On2.SetActive(true);
            Off2.SetActive(false);

            On2Score.SetActive(true);
            Off2Score.SetActive(false);
        }
    }
    public void readMore()
    {
		// Keeps the game running while the external browser opened below has focus.
		if (!Application.runInBackground) {
			Application.runInBackground = true;
		}
        Debug.Log("Should open a webpage");
        string url = "http://studio.example/policy/";
        if (url != string.Empty)
        {
			Application.OpenURL(url);
        }
    }
    public void closePopupAndPlay()
    {
        this.GDPRPopup.SetActive(false);
        // Closing the popup with PLAY accepts the default choices, analytics and ad consent both
        // on. Later launches skip the popup because GDPRConsent is 1. The ad SDK is told about
        // consent along with PlayerPrefs, the same way setGDPRConsent does on every toggle.
        PlayerPrefs.SetInt("AnalyticsAllowed", 1);
        AdManager.SetConsentGiven(true);
        PlayerPrefs.SetInt("GDPRConsent", 1);
    }

	public void LocalizeGDPRLabels()
	{
		// Only Swedish is handled; other languages keep the texts already set on the labels in the
		// scene.
		if (Application.systemLanguage == SystemLanguage.Swedish)
		{
            titelPopup.text = "Förtroende är viktigt for oss";
            infoPopup.text = "Vi har gjort ett par inställningar runt hur vi hanterar din integritet och hur vi samlar in data. Vi samlar endast in data som hjälper oss att maximera din spelupplevelse.\n\nTack för att du spelar!";
            button1Popup.text = "Ändra Inställningar";
            button2Popup.text = "SPELA";

            titelPrivSettings.text = "Sekretessinställningar";
            info1PrivSettings.text = "Tillåt oss att automatiskt samla in data som hjälper oss att analysera och förbättra spelupplevelsen.";
            info2PrivSettings.text = "Tillåt annonsnätverken att automatiskt samla in data som hjälper dem att visa annonser som kan vara av intresse för dig. Genom att inte ge tillåtelse kommer annonserna som visas att vara slumpade.";
            button1PrivSettings.text = "PÅ/AV";
            button2PrivSettings.text = "PÅ/AV";
            readMorePrivSettings.text = "LÄS MER";

            sideMenuSettingsButton.text = "Integritetsinställningar";

            titelPrivSettings2.text = "Sekretessinställningar";
            info1PrivSettings2.text = "Tillåt oss att automatiskt samla in data som hjälper oss att analysera och förbättra spelupplevelsen.";
            info2PrivSettings2.text = "Tillåt annonsnätverken att automatiskt samla in data som hjälper dem att visa annonser som kan vara av intresse för dig. Genom att inte ge tillåtelse kommer annonserna som visas att vara slumpade.";
            button1PrivSettings2.text = "PÅ/AV";
            button2PrivSettings2.text = "PÅ/AV";
            readMorePrivSettings2.text = "LÄS MER";
            sideMenuSettingsButton2.text = "Integritetsinställningar";
		}
	}


}
