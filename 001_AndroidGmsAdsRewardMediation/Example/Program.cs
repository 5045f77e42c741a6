// The binding's caller: an app that loads a rewarded ad, shows it and prints the reward it received.
using System;
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Rewarded;
using GoogleMobileAds;

namespace Example
{
	public static class Program
	{
		const string AdUnitId = "ca-app-pub-3940256099942544/5224354917";

		public static void Main()
		{
			GoogleMobileAdsSdk.Install();
			GoogleMobileAdsSdk.SetReward(AdUnitId, "coins", 10);
			Activity MyActivity = new Activity();
			RewardedAd MyAd = new RewardedAd(MyActivity, AdUnitId);
			// The load ends later, in its callback: the ad is shown from there.
			MyAd.LoadAd(new AdRequest.Builder().Build(), new LoadCallback(() =>
			{
				if (MyAd.IsLoaded)
					MyAd.Show(MyActivity, new ShowCallback());
			}));
		}

		sealed class LoadCallback : RewardedAdLoadCallback
		{
			readonly Action MyLoaded;

			public LoadCallback(Action loaded) => MyLoaded = loaded;

			public override void OnRewardedAdLoaded()
			{
				Console.WriteLine("Rewarded ad loaded");
				MyLoaded();
			}

			public override void OnRewardedAdFailedToLoad(int errorCode) => Console.WriteLine("Rewarded ad failed to load: error " + errorCode);
		}

		sealed class ShowCallback : RewardedAdCallback
		{
			public override void OnRewardedAdOpened() => Console.WriteLine("Rewarded ad opened");

			public override void OnUserEarnedReward(IRewardItem reward) => Console.WriteLine("Reward received: " + reward.Amount + " " + reward.Type);

			public override void OnRewardedAdClosed() => Console.WriteLine("Rewarded ad closed");
		}
	}
}
