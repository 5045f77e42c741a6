using Android.Gms.Ads.Reward.Mediation;
using Google.Ads.Mediation;
using Java.Interop;
using Xunit;

namespace Tests.Ads001
{
	public class RewardedVideoListenerTests
	{
		const string OnRewarded = "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;Lcom/google/android/gms/ads/reward/RewardItem;)V";

		[Fact]
		public void JavaOnRewardedRaisesTheRewardedEventWithTheRewardItem()
		{
			JavaVM.Register(new JavaClass("tests/ads001/CoinReward", "java/lang/Object", "com/google/android/gms/ads/reward/RewardItem")
			{
				["getAmount.()I"] = (self, a) => 10,
				["getType.()Ljava/lang/String;"] = (self, a) => "coins",
			});
			object MySender = new object();
			IMediationRewardedVideoAdListenerImplementor MyListener = new IMediationRewardedVideoAdListenerImplementor(MySender);
			object MyFrom = null;
			RewardedEventArgs MyArgs = null;
			MyListener.OnRewardedHandler += (s, e) => { MyFrom = s; MyArgs = e; };
			AdUrlAdapter MyAdapter = new AdUrlAdapter();

			JavaVM.CallMethod(MyListener, "onRewarded", OnRewarded, MyAdapter, JavaVM.New("tests/ads001/CoinReward"));

			Assert.Same(MySender, MyFrom);
			Assert.Same(MyAdapter, MyArgs.P0);
			Assert.Equal("coins", MyArgs.P1.Type);
			Assert.Equal(10, MyArgs.P1.Amount);
		}
	}
}
