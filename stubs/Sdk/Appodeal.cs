// Plain stand-in of the Appodeal ads SDK (AppodealAds.Unity.Api / .Common): the host says which ad
// types are loaded (Standin.Ads); show records the ad and its listener hears shown, finished and
// closed on the next frame.
using System.Collections.Generic;
using Standin;

namespace AppodealAds.Unity.Common
{
	public interface IBannerAdListener
	{
		void onBannerLoaded(); void onBannerFailedToLoad(); void onBannerShown(); void onBannerClicked();
	}
	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded(); void onInterstitialFailedToLoad(); void onInterstitialShown(); void onInterstitialClosed(); void onInterstitialClicked();
	}
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded(); void onRewardedVideoFailedToLoad(); void onRewardedVideoShown(); void onRewardedVideoFinished(int amount, string name); void onRewardedVideoClosed();
	}
	public interface ISkippableVideoAdListener
	{
		void onSkippableVideoLoaded(); void onSkippableVideoFailedToLoad(); void onSkippableVideoShown(); void onSkippableVideoFinished(); void onSkippableVideoClosed();
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public class Appodeal
	{
		public const int INTERSTITIAL = 3, SKIPPABLE_VIDEO = 2, BANNER = 4, BANNER_BOTTOM = 8, REWARDED_VIDEO = 128;

		internal static IBannerAdListener banner;
		internal static IInterstitialAdListener interstitial;
		internal static IRewardedVideoAdListener rewarded;
		internal static ISkippableVideoAdListener skippable;

		public static void setBannerCallbacks(IBannerAdListener listener) { banner = listener; }
		public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }
		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewarded = listener; }
		public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { skippable = listener; }

		/// <summary>
		/// adTypes is matched as one whole value rather than as bit flags, unlike Appodeal. A
		/// combination such as INTERSTITIAL | BANNER (7) counts as loaded only if 7 itself is in
		/// Ads.Loaded. BANNER_BOTTOM is looked up as BANNER.
		/// </summary>
		public static bool isLoaded(int adTypes) { return Ads.Loaded.Contains(adTypes == BANNER_BOTTOM ? BANNER : adTypes); }

		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes)) return false;
			Ads.Shown.Add(adTypes);
			if (adTypes == BANNER || adTypes == BANNER_BOTTOM) Ads.BannerVisible = true;
			Host.NextFrame(() =>
			{
				// Any value other than the three single video and interstitial types, including
				// combined flags, reaches only the banner listener's onBannerShown.
				switch (adTypes)
				{
					case INTERSTITIAL: interstitial?.onInterstitialShown(); interstitial?.onInterstitialClosed(); break;
					case SKIPPABLE_VIDEO: skippable?.onSkippableVideoShown(); skippable?.onSkippableVideoFinished(); skippable?.onSkippableVideoClosed(); break;
					case REWARDED_VIDEO: rewarded?.onRewardedVideoShown(); rewarded?.onRewardedVideoFinished(Ads.RewardAmount, Ads.RewardName); rewarded?.onRewardedVideoClosed(); break;
					default: banner?.onBannerShown(); break;
				}
			});
			return true;
		}

		public static void hide(int adTypes) { if (adTypes == BANNER || adTypes == BANNER_BOTTOM) Ads.BannerVisible = false; }
	}
}

namespace Standin
{
	/// <summary>The ad network's side: the loaded types (host-set) and the ads shown.</summary>
	public static class Ads
	{
		public static readonly HashSet<int> Loaded = new HashSet<int>();
		public static readonly List<int> Shown = new List<int>();
		public static bool BannerVisible;
		public static int RewardAmount = 25;
		public static string RewardName = "coins";

		internal static void Reset()
		{
			Loaded.Clear(); Shown.Clear(); BannerVisible = false;
			AppodealAds.Unity.Api.Appodeal.banner = null; AppodealAds.Unity.Api.Appodeal.interstitial = null;
			AppodealAds.Unity.Api.Appodeal.rewarded = null; AppodealAds.Unity.Api.Appodeal.skippable = null;
		}
	}
}
