using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Ads.Mediation;
using Android.Gms.Ads.Reward.Mediation;
using Android.OS;
using Android.Runtime;
using Google.Ads.Mediation;
using GoogleMobileAds;
using Xunit;

namespace Tests.Ads001
{
	// Job 4: mediation adapters written in C# against the binding, driven by the SDK stand-in.
	public class CSharpAdapterTests
	{
		public CSharpAdapterTests()
		{
			GoogleMobileAdsSdk.Install();
		}

		[Fact]
		public void AnAbstractAdViewAdapterSubclassBuildsTheExtrasOfItsLoad()
		{
			GoogleMobileAdsSdk.SetReward("csharp-video", "stars", 3);
			ExtrasAdapter MyAdapter = new ExtrasAdapter();
			IMediationRewardedVideoAdListenerImplementor MyListener = new IMediationRewardedVideoAdListenerImplementor(this);
			List<string> MyEvents = new List<string>();
			MyListener.OnAdLoadedHandler += (s, e) => MyEvents.Add("loaded");
			MyListener.OnRewardedHandler += (s, e) => MyEvents.Add("rewarded " + e.P1.Amount + " " + e.P1.Type);
			Bundle MyServer = new Bundle();
			Bundle MyExtras = new Bundle();

			MyAdapter.Initialize(new Activity(), null, "csharp-video", MyListener, MyServer, MyExtras);
			MyAdapter.LoadAd(null, MyServer, MyExtras);
			MyAdapter.ShowVideo();

			Assert.Equal(new object[] { MyServer, MyExtras }, MyAdapter.MyZzaCalls);
			Assert.Equal(new[] { "loaded", "rewarded 3 stars" }, MyEvents);
		}

		[Fact]
		public void AnAdapterSubclassLoadsARewardedAdAndReportsItsShowThroughTheCallback()
		{
			List<string> MyEvents = GoogleMobileAdsSdk.LoadMediatedAd(new NetworkAdapter(), new Activity(), "csharp-network", "Rewarded");

			Assert.Equal(new[] { "initialized", "loaded", "onAdOpened", "onVideoStart", "reward crystals 7", "onVideoComplete", "onAdClosed" }, MyEvents);
		}

		[Fact]
		public void AnAdapterSubclassIsInitialisedAndAFormatItDoesNotLoadFails()
		{
			NetworkAdapter MyAdapter = new NetworkAdapter();

			List<string> MyEvents = GoogleMobileAdsSdk.LoadMediatedAd(MyAdapter, new Activity(), "csharp-network", "Interstitial");

			Assert.Equal(1, MyAdapter.MyConfigurationCount);
			Assert.Equal("initialized", MyEvents[0]);
			Assert.StartsWith("load failed:", MyEvents[1]);
		}

		[Fact]
		public void AnAdapterSubclassReportsAFailedInitialisation()
		{
			List<string> MyEvents = GoogleMobileAdsSdk.LoadMediatedAd(new NetworkAdapter { MyOffline = true }, new Activity(), "csharp-network", "Rewarded");

			Assert.Equal(new[] { "initialization failed: offline" }, MyEvents);
		}

		sealed class ExtrasAdapter : AbstractAdViewAdapter
		{
			public readonly List<object> MyZzaCalls = new List<object>();

			protected override Bundle Zza(Bundle server, Bundle extras)
			{
				MyZzaCalls.Add(server);
				MyZzaCalls.Add(extras);
				return extras;
			}
		}

		sealed class NetworkAdapter : Adapter
		{
			public bool MyOffline;

			public int MyConfigurationCount;

			public override VersionInfo SDKVersionInfo => null;

			public override VersionInfo VersionInfo => null;

			public override void Initialize(Context context, IInitializationCompleteCallback callback, IList<MediationConfiguration> configurations)
			{
				MyConfigurationCount = configurations.Count;
				if (MyOffline)
					callback.OnInitializationFailed("offline");
				else
					callback.OnInitializationSucceeded();
			}

			public override void LoadRewardedAd(MediationRewardedAdConfiguration configuration, IMediationAdLoadCallback callback)
			{
				IMediationRewardedAdCallback MyShow = Java.Lang.Object.GetObject<IMediationRewardedAdCallback>(callback.OnSuccess(this).Handle, JniHandleOwnership.DoNotTransfer);
				MyShow.OnAdOpened();
				MyShow.OnVideoStart();
				MyShow.OnUserEarnedReward(new Crystals());
				MyShow.OnVideoComplete();
				MyShow.OnAdClosed();
			}
		}

		sealed class Crystals : Java.Lang.Object, Android.Gms.Ads.Rewarded.IRewardItem
		{
			public int Amount => 7;

			public string Type => "crystals";
		}
	}
}
