using System.Collections.Generic;
using Android.App;
using Android.Gms.Ads.Reward.Mediation;
using Google.Ads.Mediation;
using GoogleMobileAds;
using Xunit;

namespace Tests.Ads001
{
	// Job 1: the rewarded video mediation adapter, its listener's callbacks arriving as C# events.
	public class AdUrlAdapterTests
	{
		readonly List<string> MyEvents = new List<string>();
		readonly IMediationRewardedVideoAdListenerImplementor MyListener;
		readonly AdUrlAdapter MyAdapter = new AdUrlAdapter();

		public AdUrlAdapterTests()
		{
			GoogleMobileAdsSdk.Install();
			MyListener = new IMediationRewardedVideoAdListenerImplementor(this);
			MyListener.OnInitializationSucceededHandler += (s, e) => MyEvents.Add("initialized");
			MyListener.OnInitializationFailedHandler += (s, e) => MyEvents.Add("initialization failed " + e.P1);
			MyListener.OnAdLoadedHandler += (s, e) => MyEvents.Add("loaded");
			MyListener.OnAdFailedToLoadHandler += (s, e) => MyEvents.Add("failed to load " + e.P1);
			MyListener.OnAdOpenedHandler += (s, e) => MyEvents.Add("opened");
			MyListener.OnVideoStartedHandler += (s, e) => MyEvents.Add("video started");
			MyListener.OnRewardedHandler += (s, e) => MyEvents.Add("rewarded " + e.P1.Amount + " " + e.P1.Type + (e.P0 == MyAdapter ? " by the adapter" : ""));
			MyListener.OnVideoCompletedHandler += (s, e) => MyEvents.Add("video completed");
			MyListener.OnAdClosedHandler += (s, e) => MyEvents.Add("closed");
			MyListener.OnAdClickedHandler += (s, e) => MyEvents.Add("clicked");
			MyListener.OnAdLeftApplicationHandler += (s, e) => MyEvents.Add("left application");
		}

		[Fact]
		public void InitializeLoadShowAndClickRaiseTheListenerEvents()
		{
			GoogleMobileAdsSdk.SetReward("adurl-video", "gems", 5);

			MyAdapter.Initialize(new Activity(), null, "adurl-video", MyListener, null, null);
			bool MyInitialized = MyAdapter.IsInitialized;
			MyAdapter.LoadAd(null, null, null);
			MyAdapter.OnPause();
			MyAdapter.ShowVideo();
			MyAdapter.OnResume();
			MyAdapter.ShowVideo();
			GoogleMobileAdsSdk.Click(MyAdapter);
			MyAdapter.OnDestroy();

			Assert.True(MyInitialized);
			Assert.Equal(new[] { "initialized", "loaded", "opened", "video started", "rewarded 5 gems by the adapter", "video completed", "closed", "clicked", "left application" }, MyEvents);
			Assert.False(MyAdapter.IsInitialized);
		}

		[Fact]
		public void AFailedInitialisationReportsItsErrorCode()
		{
			GoogleMobileAdsSdk.FailLoads("adurl-broken", 2);

			MyAdapter.Initialize(new Activity(), null, "adurl-broken", MyListener, null, null);
			MyAdapter.LoadAd(null, null, null);

			Assert.Equal(new[] { "initialization failed 2", "failed to load 0" }, MyEvents);
			Assert.False(MyAdapter.IsInitialized);
		}

		[Fact]
		public void AFailedLoadReportsItsErrorCodeAndShowsNothing()
		{
			MyAdapter.Initialize(new Activity(), null, "adurl-nofill", MyListener, null, null);
			GoogleMobileAdsSdk.FailLoads("adurl-nofill", 3);
			MyAdapter.LoadAd(null, null, null);
			MyAdapter.ShowVideo();

			Assert.Equal(new[] { "initialized", "failed to load 3" }, MyEvents);
		}
	}
}
