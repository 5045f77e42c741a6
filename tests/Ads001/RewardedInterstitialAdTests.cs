using System.Collections.Generic;
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Rewarded;
using Com.Google.Android.Gms.Ads.Rewardedinterstitial;
using GoogleMobileAds;
using Xunit;

namespace Tests.Ads001
{
	// Job 3: the rewarded interstitial ad: static Load, the callback with the ad or the error, Show with the reward listener.
	public class RewardedInterstitialAdTests
	{
		[Fact]
		public void LoadHandsOverTheAdWhoseShowGrantsTheReward()
		{
			GoogleMobileAdsSdk.Install();
			GoogleMobileAdsSdk.SetReward("interstitial-lives", "lives", 2);
			Activity MyActivity = new Activity();
			LoadCallback MyCallback = new LoadCallback();
			RewardListener MyListener = new RewardListener();
			ContentCallback MyContent = new ContentCallback(MyListener.MyEvents);

			RewardedInterstitialAd.Load(MyActivity, "interstitial-lives", new AdRequest.Builder().Build(), MyCallback);
			MyCallback.MyAd.SetFullScreenContentCallback(MyContent);
			MyCallback.MyAd.Show(MyActivity, MyListener);
			MyCallback.MyAd.Show(MyActivity, MyListener);

			Assert.Equal("lives", MyCallback.MyAd.RewardItem.Type);
			Assert.Equal(new[] { "showed", "reward 2 lives", "dismissed", "failed to show" }, MyListener.MyEvents);
		}

		[Fact]
		public void AFailedLoadReachesTheCallbackWithItsCode()
		{
			GoogleMobileAdsSdk.Install();
			GoogleMobileAdsSdk.FailLoads("interstitial-nofill", 3);
			LoadCallback MyCallback = new LoadCallback();

			RewardedInterstitialAd.Load(new Activity(), "interstitial-nofill", new AdRequest.Builder().Build(), MyCallback);
			RewardedInterstitialAd.Load(new Activity(), "", new AdRequest.Builder().Build(), MyCallback);

			Assert.Null(MyCallback.MyAd);
			Assert.Equal(new[] { "failed 3 No fill", "failed 1 Invalid request" }, MyCallback.MyErrors);
		}

		sealed class LoadCallback : RewardedInterstitialAdLoadCallback
		{
			public RewardedInterstitialAd MyAd;
			public readonly List<string> MyErrors = new List<string>();

			public override void OnAdLoaded(RewardedInterstitialAd ad) => MyAd = ad;

			public override void OnAdFailedToLoad(LoadAdError error) => MyErrors.Add("failed " + error.Code + " " + error.Message);
		}

		sealed class RewardListener : Java.Lang.Object, IOnUserEarnedRewardListener
		{
			public readonly List<string> MyEvents = new List<string>();

			public void OnUserEarnedReward(IRewardItem reward) => MyEvents.Add("reward " + reward.Amount + " " + reward.Type);
		}

		sealed class ContentCallback : FullScreenContentCallback
		{
			readonly List<string> MyEvents;

			public ContentCallback(List<string> events)
			{
				MyEvents = events;
			}

			public override void OnAdShowedFullScreenContent() => MyEvents.Add("showed");

			public override void OnAdDismissedFullScreenContent() => MyEvents.Add("dismissed");

			public override void OnAdFailedToShowFullScreenContent(AdError error) => MyEvents.Add("failed to show");
		}
	}
}
