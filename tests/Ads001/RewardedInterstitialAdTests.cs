using System.Collections.Generic;
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Rewarded;
using Com.Google.Android.Gms.Ads.Rewardedinterstitial;
using GoogleMobileAds;
using Xunit;

namespace Tests.Ads001
{
	// Job 3: the rewarded interstitial ad: static Load, the callback with the ad, Show with the reward listener.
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

			RewardedInterstitialAd.Load(MyActivity, "interstitial-lives", (AdRequest)null, MyCallback);
			MyCallback.MyAd.Show(MyActivity, MyListener);

			Assert.Equal("lives", MyCallback.MyAd.RewardItem.Type);
			Assert.Equal(new[] { "2 lives" }, MyListener.MyRewards);
		}

		sealed class LoadCallback : RewardedInterstitialAdLoadCallback
		{
			public RewardedInterstitialAd MyAd;

			public override void OnAdLoaded(RewardedInterstitialAd ad) => MyAd = ad;
		}

		sealed class RewardListener : Java.Lang.Object, IOnUserEarnedRewardListener
		{
			public readonly List<string> MyRewards = new List<string>();

			public void OnUserEarnedReward(IRewardItem reward) => MyRewards.Add(reward.Amount + " " + reward.Type);
		}
	}
}
