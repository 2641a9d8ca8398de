// Stand-in for the Tapdaq ad SDK (AdManager, TDCallbacks and their event types).
// Ads are always available: a requested banner or video is ready at once, and a video "plays"
// by printing a line. The host can read the ad state and Reset() it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
	public enum TDMBannerSize
	{
		TDMBannerSizeStandard
	}

	public enum TDBannerPosition
	{
		TDBannerPositionBottomCentre
	}

	public class TDAdEvent
	{
		public string adType;
		public string tag;
	}

	public class TDVideoReward
	{
		public string RewardName;
		public int RewardAmount;
		public string Tag;
		public bool RewardValid;
		public object RewardJson;
	}

	public class TDCallbacks
	{
		public static event Action TapdaqConfigLoaded;
		public static event Action<TDAdEvent> AdAvailable;
		public static event Action<TDAdEvent> AdClosed;
		public static event Action<TDVideoReward> RewardVideoValidated;

		internal static void RaiseTapdaqConfigLoaded()
		{
			if (TapdaqConfigLoaded != null) TapdaqConfigLoaded();
		}

		internal static void RaiseAdAvailable(TDAdEvent e)
		{
			if (AdAvailable != null) AdAvailable(e);
		}

		internal static void RaiseAdClosed(TDAdEvent e)
		{
			if (AdClosed != null) AdClosed(e);
		}

		internal static void RaiseRewardVideoValidated(TDVideoReward reward)
		{
			if (RewardVideoValidated != null) RewardVideoValidated(reward);
		}

		internal static void Reset()
		{
			TapdaqConfigLoaded = null;
			AdAvailable = null;
			AdClosed = null;
			RewardVideoValidated = null;
		}
	}

	public class AdManager
	{
		static bool _bannerReady;
		static HashSet<string> _videosReady = new HashSet<string>();

		// For the host: whether a banner is on screen, the last consent given (null: never), and the
		// number of reward videos played.
		public static bool BannerShowing { get; private set; }
		public static bool? ConsentGiven { get; private set; }
		public static int RewardVideosShown { get; private set; }

		// For the host: clears the ad state and every event subscriber.
		public static void Reset()
		{
			_bannerReady = false;
			_videosReady.Clear();
			BannerShowing = false;
			ConsentGiven = null;
			RewardVideosShown = 0;
			TDCallbacks.Reset();
		}

		public static void Init()
		{
			Debug.Log("Tapdaq: init");
			TDCallbacks.RaiseTapdaqConfigLoaded();
		}

		public static void OnApplicationPause(bool isPaused)
		{
			Debug.Log("Tapdaq: application pause " + isPaused);
		}

		public static void LaunchMediationDebugger()
		{
			Debug.Log("Tapdaq: mediation debugger");
		}

		public static void SetConsentGiven(bool isConsentGiven)
		{
			ConsentGiven = isConsentGiven;
			Debug.Log("Tapdaq: consent given " + isConsentGiven);
		}

		public static void RequestBanner(TDMBannerSize size)
		{
			_bannerReady = true;
			TDCallbacks.RaiseAdAvailable(new TDAdEvent { adType = "BANNER" });
		}

		public static bool IsBannerReady()
		{
			return _bannerReady;
		}

		public static void ShowBanner(TDBannerPosition position)
		{
			BannerShowing = true;
			Debug.Log("Tapdaq: banner shown at " + position);
		}

		public static void HideBanner()
		{
			BannerShowing = false;
			Debug.Log("Tapdaq: banner hidden");
		}

		public static void LoadRewardedVideo(string tag)
		{
			_videosReady.Add(tag);
			TDCallbacks.RaiseAdAvailable(new TDAdEvent { adType = "REWARD_AD", tag = tag });
		}

		public static bool IsRewardedVideoReady(string tag)
		{
			return _videosReady.Contains(tag);
		}

		// Plays the video (a printed line), uses it up, validates the reward and closes it.
		public static void ShowRewardVideo(string tag)
		{
			if (!_videosReady.Remove(tag))
			{
				Debug.Log("Tapdaq: no reward video ready for " + tag);
				return;
			}
			RewardVideosShown++;
			Debug.Log("Tapdaq: playing reward video " + tag);
			TDCallbacks.RaiseRewardVideoValidated(new TDVideoReward { RewardName = "reward", RewardAmount = 1, Tag = tag, RewardValid = true });
			TDCallbacks.RaiseAdClosed(new TDAdEvent { adType = "REWARD_AD", tag = tag });
		}
	}
}
