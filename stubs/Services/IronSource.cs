// Stand-in for the IronSource mediation SDK binding (Com.Ironsource.Mediationsdk.*): once initialised and loaded, ads are always available and report back to the listeners at once.
using Android.App;
using Com.Ironsource.Mediationsdk.Logger;
using Com.Ironsource.Mediationsdk.Model;
using Com.Ironsource.Mediationsdk.Sdk;

namespace Com.Ironsource.Mediationsdk
{
	public static class IronSource
	{
		// What a shown rewarded video rewards, and how many credits a visit to the offerwall earns.
		public static Placement RewardedVideoPlacement = new Placement(1, "DefaultRewardedVideo", "Virtual Item", 1);
		public static int OfferwallCredits = 10;

		private static IInterstitialListener MyInterstitialListener;
		private static IRewardedVideoListener MyRewardedVideoListener;
		private static IOfferwallListener MyOfferwallListener;
		private static bool MyInitialized, MyInterstitialLoaded;
		private static int MyPendingCredits, MyTotalCredits;

		public static string AppKey { get; private set; }
		public static bool IsInterstitialReady { get { return MyInterstitialLoaded && System.DateTime.UtcNow >= MyInterstitialReadyTime; } }

		// A load takes this long (the network), so an ad shown right after another is not ready yet.
		public static System.TimeSpan InterstitialLoadTime = System.TimeSpan.FromSeconds(2);
		private static System.DateTime MyInterstitialReadyTime;
		public static bool IsRewardedVideoAvailable { get { return MyInitialized; } }
		public static bool IsOfferwallAvailable { get { return MyInitialized; } }

		public static void SetInterstitialListener(IInterstitialListener listener)
		{
			MyInterstitialListener = listener;
		}

		public static void SetRewardedVideoListener(IRewardedVideoListener listener)
		{
			MyRewardedVideoListener = listener;
		}

		public static void SetOfferwallListener(IOfferwallListener listener)
		{
			MyOfferwallListener = listener;
		}

		// The activity's lifecycle, forwarded by the app.
		public static bool IsPaused { get; private set; }

		public static void OnResume(Activity activity)
		{
			IsPaused = false;
		}

		public static void OnPause(Activity activity)
		{
			IsPaused = true;
		}

		// Rewarded videos and the offerwall load by themselves after Init.
		public static void Init(Activity activity, string appKey)
		{
			AppKey = appKey;
			MyInitialized = true;
			if (MyRewardedVideoListener != null)
				MyRewardedVideoListener.OnRewardedVideoAvailabilityChanged(true);
			if (MyOfferwallListener != null)
				MyOfferwallListener.OnOfferwallAvailable(true);
		}

		public static void LoadInterstitial()
		{
			if (!MyInitialized)
			{
				if (MyInterstitialListener != null)
					MyInterstitialListener.OnInterstitialAdLoadFailed(NotInitialized());
				return;
			}
			MyInterstitialLoaded = true;
			MyInterstitialReadyTime = System.DateTime.UtcNow + InterstitialLoadTime;
			if (MyInterstitialListener != null)
				MyInterstitialListener.OnInterstitialAdReady();
		}

		public static void ShowInterstitial()
		{
			if (MyInterstitialListener == null)
				return;
			if (!IsInterstitialReady)
			{
				MyInterstitialListener.OnInterstitialAdShowFailed(new IronSourceError(IronSourceError.NoAdsToShow, "No interstitial loaded"));
				return;
			}
			MyInterstitialLoaded = false;
			MyInterstitialListener.OnInterstitialAdOpened();
			MyInterstitialListener.OnInterstitialAdShowSucceeded();
			MyInterstitialListener.OnInterstitialAdClosed();
		}

		public static void ShowRewardedVideo()
		{
			if (MyRewardedVideoListener == null)
				return;
			if (!MyInitialized)
			{
				MyRewardedVideoListener.OnRewardedVideoAdShowFailed(NotInitialized());
				return;
			}
			MyRewardedVideoListener.OnRewardedVideoAdOpened();
			MyRewardedVideoListener.OnRewardedVideoAdStarted();
			MyRewardedVideoListener.OnRewardedVideoAdEnded();
			MyRewardedVideoListener.OnRewardedVideoAdRewarded(RewardedVideoPlacement);
			MyRewardedVideoListener.OnRewardedVideoAdClosed();
		}

		public static void ShowOfferwall()
		{
			if (MyOfferwallListener == null)
				return;
			if (!MyInitialized)
			{
				MyOfferwallListener.OnOfferwallShowFailed(NotInitialized());
				return;
			}
			MyOfferwallListener.OnOfferwallOpened();
			MyPendingCredits += OfferwallCredits;
			MyTotalCredits += OfferwallCredits;
			GetOfferwallCredits();
			MyOfferwallListener.OnOfferwallClosed();
		}

		// Reports the credits earned and not yet taken; the listener takes them by returning true.
		public static void GetOfferwallCredits()
		{
			if (MyOfferwallListener == null)
				return;
			if (!MyInitialized)
				MyOfferwallListener.OnGetOfferwallCreditsFailed(NotInitialized());
			else if (MyPendingCredits > 0 && MyOfferwallListener.OnOfferwallAdCredited(MyPendingCredits, MyTotalCredits, false))
				MyPendingCredits = 0;
		}

		public static IronSourceBannerLayout CreateBanner(Activity activity, ISBannerSize size)
		{
			return new IronSourceBannerLayout(activity, size);
		}

		public static void LoadBanner(IronSourceBannerLayout banner)
		{
			if (banner.BannerListener == null)
				return;
			if (MyInitialized)
				banner.BannerListener.OnBannerAdLoaded();
			else
				banner.BannerListener.OnBannerAdLoadFailed(NotInitialized());
		}

		private static IronSourceError NotInitialized()
		{
			return new IronSourceError(IronSourceError.NotInitialized, "IronSource.Init was not called");
		}
	}

	public class ISBannerSize
	{
		public static readonly ISBannerSize Smart = new ISBannerSize("SMART");

		public string Description { get; private set; }

		public ISBannerSize(string description)
		{
			Description = description;
		}
	}

	public class IronSourceBannerLayout : Android.Views.ViewGroup
	{
		public ISBannerSize Size { get; private set; }
		public Sdk.IBannerListener BannerListener { get; private set; }

		public IronSourceBannerLayout(Activity activity, ISBannerSize size) : base(activity)
		{
			Size = size;
		}

		public void SetBannerListener(Sdk.IBannerListener listener)
		{
			BannerListener = listener;
		}
	}
}

namespace Com.Ironsource.Mediationsdk.Sdk
{
	public interface IInterstitialListener
	{
		void OnInterstitialAdClicked();
		void OnInterstitialAdClosed();
		void OnInterstitialAdLoadFailed(IronSourceError error);
		void OnInterstitialAdOpened();
		void OnInterstitialAdReady();
		void OnInterstitialAdShowFailed(IronSourceError error);
		void OnInterstitialAdShowSucceeded();
	}

	public interface IRewardedVideoListener
	{
		void OnRewardedVideoAdClicked(Placement placement);
		void OnRewardedVideoAdClosed();
		void OnRewardedVideoAdEnded();
		void OnRewardedVideoAdOpened();
		void OnRewardedVideoAdRewarded(Placement placement);
		void OnRewardedVideoAdShowFailed(IronSourceError error);
		void OnRewardedVideoAdStarted();
		void OnRewardedVideoAvailabilityChanged(bool available);
	}

	public interface IOfferwallListener
	{
		void OnGetOfferwallCreditsFailed(IronSourceError error);
		bool OnOfferwallAdCredited(int credits, int totalCredits, bool totalCreditsFlag);
		void OnOfferwallAvailable(bool isAvailable);
		void OnOfferwallClosed();
		void OnOfferwallOpened();
		void OnOfferwallShowFailed(IronSourceError error);
	}

	public interface IBannerListener
	{
		void OnBannerAdClicked();
		void OnBannerAdLeftApplication();
		void OnBannerAdLoadFailed(IronSourceError error);
		void OnBannerAdLoaded();
		void OnBannerAdScreenDismissed();
		void OnBannerAdScreenPresented();
	}
}

namespace Com.Ironsource.Mediationsdk.Model
{
	public class Placement
	{
		public int PlacementId { get; private set; }
		public string PlacementName { get; private set; }
		public string RewardName { get; private set; }
		public int RewardAmount { get; private set; }

		public Placement(int placementId, string placementName, string rewardName, int rewardAmount)
		{
			PlacementId = placementId;
			PlacementName = placementName;
			RewardName = rewardName;
			RewardAmount = rewardAmount;
		}
	}
}

namespace Com.Ironsource.Mediationsdk.Logger
{
	public class IronSourceError
	{
		public const int NotInitialized = 508, NoAdsToShow = 509;

		public int ErrorCode { get; private set; }
		public string ErrorMessage { get; private set; }

		public IronSourceError(int errorCode, string errorMessage)
		{
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
		}
	}
}

namespace Com.Ironsource.Mediationsdk.Config
{
	public class ConfigFile
	{
		private static readonly ConfigFile MyConfigFile = new ConfigFile();

		public string PluginType { get; private set; }
		public string PluginVersion { get; private set; }
		public string PluginFrameworkVersion { get; private set; }

		public static ConfigFile GetConfigFile()
		{
			return MyConfigFile;
		}

		public void SetPluginData(string pluginType, string pluginVersion, string pluginFrameworkVersion)
		{
			PluginType = pluginType;
			PluginVersion = pluginVersion;
			PluginFrameworkVersion = pluginFrameworkVersion;
		}
	}
}

namespace Com.Ironsource.Mediationsdk.Utils
{
	public class IronSourceUtils
	{
		public const string SDKVersion = "stand-in";
	}
}
