using System;
using System.Collections.Generic;
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Rewarded;
using GoogleMobileAds;
using Xunit;

namespace Tests.Ads001
{
	// Job 2: the rewarded ad, loaded and shown through the binding's callbacks and events.
	public class RewardedAdTests
	{
		readonly List<string> MyEvents = new List<string>();
		readonly Activity MyActivity = new Activity();

		public RewardedAdTests()
		{
			GoogleMobileAdsSdk.Install();
		}

		[Fact]
		public void ALoadedAdShowsAndGrantsTheRewardOfItsAdUnit()
		{
			GoogleMobileAdsSdk.SetReward("rewarded-coins", "coins", 10);
			RewardedAd MyAd = new RewardedAd(MyActivity, "rewarded-coins");
			MyAd.AdMetadataChanged += (s, e) => MyEvents.Add("metadata changed");

			MyAd.LoadAd(new AdRequest.Builder().Build(), new LoadCallback(MyEvents));
			bool MyLoaded = MyAd.IsLoaded;
			MyAd.Show(MyActivity, new ShowCallback(MyEvents));

			Assert.True(MyLoaded);
			Assert.Equal(new[] { "loaded", "metadata changed", "opened", "reward 10 coins", "closed" }, MyEvents);
			Assert.Equal(10, MyAd.RewardItem.Amount);
			Assert.Equal("coins", MyAd.RewardItem.Type);
			Assert.NotNull(MyAd.AdMetadata);
			Assert.NotNull(MyAd.ResponseInfo);
			Assert.False(MyAd.IsLoaded);
		}

		[Fact]
		public void TheShowReportsThePaidEventOfItsAdUnit()
		{
			GoogleMobileAdsSdk.SetPaidValue("rewarded-paid", "EUR", 3);
			RewardedAd MyAd = new RewardedAd(MyActivity, "rewarded-paid");
			MyAd.PaidEvent += (s, e) => MyEvents.Add("paid " + e.P0.CurrencyCode + " precision " + e.P0.PrecisionType + (s == MyAd ? " by the ad" : ""));

			MyAd.LoadAd(new AdRequest.Builder().Build(), new LoadCallback(MyEvents));
			MyAd.Show(MyActivity, new ShowCallback(MyEvents), true);

			Assert.Equal(new[] { "loaded", "opened", "paid EUR precision 3 by the ad", "closed" }, MyEvents);
		}

		[Fact]
		public void AFailedLoadReportsItsErrorCodeAndTheShowFails()
		{
			GoogleMobileAdsSdk.FailLoads("rewarded-nofill", 3);
			RewardedAd MyAd = new RewardedAd(MyActivity, "rewarded-nofill");

			MyAd.LoadAd(new AdRequest.Builder().Build(), new LoadCallback(MyEvents));
			MyAd.Show(MyActivity, new ShowCallback(MyEvents));

			Assert.Equal(new[] { "failed to load 3", "failed to show " + RewardedAdCallback.ErrorCodeNotReady }, MyEvents);
			Assert.False(MyAd.IsLoaded);
		}

		sealed class LoadCallback : RewardedAdLoadCallback
		{
			readonly List<string> MyEvents;

			public LoadCallback(List<string> events)
			{
				MyEvents = events;
			}

			public override void OnRewardedAdLoaded() => MyEvents.Add("loaded");

			public override void OnRewardedAdFailedToLoad(int errorCode) => MyEvents.Add("failed to load " + errorCode);
		}

		sealed class ShowCallback : RewardedAdCallback
		{
			readonly List<string> MyEvents;

			public ShowCallback(List<string> events)
			{
				MyEvents = events;
			}

			public override void OnRewardedAdOpened() => MyEvents.Add("opened");

			public override void OnUserEarnedReward(IRewardItem reward) => MyEvents.Add("reward " + reward.Amount + " " + reward.Type);

			public override void OnRewardedAdClosed() => MyEvents.Add("closed");

			[Obsolete]
			public override void OnRewardedAdFailedToShow(int errorCode) => MyEvents.Add("failed to show " + errorCode);
		}
	}
}
