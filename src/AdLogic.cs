/*
 * Lazily created ScriptableObject singleton that drives Tapdaq ads: Initialize subscribes to the
 * Tapdaq callbacks and starts AdManager, and once the config loads a standard banner and a
 * "game_over" rewarded video are requested. Banner display follows the _showAdBanner flag, so a
 * ShowAd call made before the banner is ready is honoured later by OnAdAvailable. ShowVideo mutes
 * all audio while a rewarded video plays; when the user closes it, volume is restored, the next
 * video is loaded and onAdComplete is raised.
 */
using UnityEngine;
using System;
using Tapdaq;
using Prime31;

public class AdLogic : ScriptableObject
{
    private int numOfOnlineAdsShown;
    public static event Action<bool> onAdComplete;

    static AdLogic _instance = null;

    public static AdLogic Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = CreateInstance(typeof(AdLogic)) as AdLogic;
            }

            return _instance;
        }
    }

    bool _isInitialized;

    // Use this for initialization
    public void Initialize()
    {
        // Guard keeps the four callbacks from being subscribed twice, which would make every
        // handler run twice per event.
        if (_isInitialized) return;

        _isInitialized = true;
    
        TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;
        TDCallbacks.AdAvailable += OnAdAvailable;
        TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
        TDCallbacks.AdClosed += OnAdUserClosed;
        AdManager.Init();
    }

    void OnTapdaqConfigLoaded()
    {
        Debug.Log("Banner is configured NOOOW");
        // Loading starts only here, after the config arrives, so neither ad is requested before
        // Tapdaq is configured.
        AdManager.RequestBanner(TDMBannerSize.TDMBannerSizeStandard);
        AdManager.LoadRewardedVideo("game_over");
    }

    public void DebugMe()
    {
        Debug.Log("LETS LAUNCH LaunchMediationDebugger");
        Tapdaq.AdManager.LaunchMediationDebugger();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Tapdaq.AdManager.OnApplicationPause(pauseStatus);
    }

    private void OnAdAvailable(TDAdEvent e)
    {
        Debug.Log("on ad available " + e.adType);

        if (e.adType == "BANNER")
        {
            Debug.Log("Banner is ready TOO SHOW");
            // A banner that arrives after ShowAd was called is shown now; after HideAd it is only
            // cached.
            if (_showAdBanner)
            {
                ShowAd();
            }
        }
        else if (e.adType == "REWARD_AD" && e.tag == "game_over")
        {
        }
    }

    bool _showAdBanner;

    /// <summary>
    /// Sets the flag even when nothing is ready yet, so the banner appears as soon as OnAdAvailable
    /// reports it.
    /// </summary>
    public void ShowAd()
    {
        _showAdBanner = true;

        Debug.Log("show ad banner " + AdManager.IsBannerReady());
        
        if ( AdManager.IsBannerReady() )
        {
            Debug.Log("Show here");
            AdManager.ShowBanner(TDBannerPosition.TDBannerPositionBottomCentre); 
        }
    }

    public void HideAd()
    {
        _showAdBanner = false;
        // Clearing the flag first stops a banner that becomes available later from being shown
        // again by OnAdAvailable.
        AdManager.HideBanner();

        // request the banner again before showing
        AdManager.RequestBanner(TDMBannerSize.TDMBannerSizeStandard); 
    }

	public void ShowVideo()
	{
        numOfOnlineAdsShown++;

        Debug.Log("show ad HEEERE " + Tapdaq.AdManager.IsRewardedVideoReady("game_over") + ", or local: " + numOfOnlineAdsShown % 4);
        // The counter is raised before the test, so calls 10, 20, 30 and so on skip the video and
        // report false; call 9 or 11 tries the video.
        if (numOfOnlineAdsShown % 10 == 0)
        {
            AdLogic.onAdComplete.fire(false);
        }
        else if (AdManager.IsRewardedVideoReady("game_over"))
        {
            // Muted here and unmuted in OnAdComplete, which only runs when the reward ad is
            // closed.
            AudioListener.volume = 0;
            AdManager.ShowRewardVideo("game_over");
        }
        else
        {
            AdLogic.onAdComplete.fire(false);
            // With no video ready the caller is answered at once and a new load is started for the
            // next call.
            AdManager.LoadRewardedVideo("game_over");
        }
    }
    #region Event Handlers

    private void OnRewardVideoValidated(TDVideoReward videoReward)
    {
        Debug.Log("I got " + videoReward.RewardAmount + " of " + videoReward.RewardName + "   tag=" + videoReward.Tag + " IsRewardValid " + videoReward.RewardValid + " CustomJson: " + videoReward.RewardJson);

        AdManager.LoadRewardedVideo("game_over");
    }

    /// <summary>
    /// Only reward ads count; closing a banner or another ad type does not raise onAdComplete.
    /// </summary>
    private void OnAdUserClosed(TDAdEvent e)
    {

        if (e.adType == "REWARD_AD")
        {
            Debug.Log("user closed the ad");
            AdManager.LoadRewardedVideo("game_over");
            OnAdComplete(true);
        }
    }


    #endregion

    private void OnAdComplete(bool adShown)
    {
        Debug.Log("ad is shown: " + adShown);
        AudioListener.volume = 1;
        AdLogic.onAdComplete.fire(true);
    }
}
