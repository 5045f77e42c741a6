// Stand-in for the Google Mobile Ads SDK's rewarded ads: RewardedAd, RewardedInterstitialAd, their callbacks, RewardItem.
using Java.Interop;

namespace GoogleMobileAds
{
	public static partial class GoogleMobileAdsSdk
	{
		static void InstallRewarded()
		{
			JavaClass item = Define(S + "RewardItem", "java/lang/Object", G + "reward/RewardItem", G + "rewarded/RewardItem");
			item["<init>.(Ljava/lang/String;I)V"] = Keep("type", "amount");
			item["getType.()Ljava/lang/String;"] = Get("type");
			item["getAmount.()I"] = Get("amount");

			JavaClass error = Define(G + "AdError");
			error["getCode.()I"] = Get("code");
			error["getMessage.()Ljava/lang/String;"] = Get("message");
			Define(G + "LoadAdError", G + "AdError");
			JavaClass value = Define(G + "AdValue");
			value["<init>.(ILjava/lang/String;)V"] = Keep("precision", "currency");
			value["getPrecisionType.()I"] = Get("precision");
			value["getCurrencyCode.()Ljava/lang/String;"] = Get("currency");

			Empty(Define(G + "rewarded/RewardedAdLoadCallback"), "onRewardedAdLoaded.()V", "onRewardedAdFailedToLoad.(I)V");
			JavaClass callback = Define(G + "rewarded/RewardedAdCallback");
			Empty(callback, "onRewardedAdOpened.()V", "onRewardedAdClosed.()V", "onRewardedAdFailedToShow.(I)V");
			callback["onRewardedAdFailedToShow.(L" + G + "AdError;)V"] = (self, a) => Call(self, "onRewardedAdFailedToShow", "(I)V", ((JavaObject)a[0])["code"]);
			Empty(Define(G + "rewardedinterstitial/RewardedInterstitialAdLoadCallback"), "onAdLoaded.(L" + G + "rewardedinterstitial/RewardedInterstitialAd;)V",
				"onAdFailedToLoad.(L" + G + "LoadAdError;)V");
			Empty(Define(G + "FullScreenContentCallback"), "onAdShowedFullScreenContent.()V", "onAdDismissedFullScreenContent.()V",
				"onAdFailedToShowFullScreenContent.(L" + G + "AdError;)V");

			JavaClass rewarded = Define(G + "rewarded/RewardedAd");
			rewarded["<init>.(Landroid/content/Context;Ljava/lang/String;)V"] = Keep("context", "unit");
			JavaMethod load = (self, a) =>
			{
				self["request"] = a[0];
				int code = ErrorFor(Unit(self));
				self["loaded"] = code < 0;
				if (code >= 0)
					return Call(a[1], "onRewardedAdFailedToLoad", "(I)V", code);
				Loaded(self);
				Call(a[1], "onRewardedAdLoaded", "()V");
				return Call(self["metadataListener"], "onAdMetadataChanged", "()V");
			};
			rewarded["loadAd.(L" + G + "AdRequest;L" + G + "rewarded/RewardedAdLoadCallback;)V"] = load;
			rewarded["loadAd.(L" + G + "doubleclick/PublisherAdRequest;L" + G + "rewarded/RewardedAdLoadCallback;)V"] = load;
			JavaMethod show = (self, a) =>
			{
				if (!(self["loaded"] is true))
					return Call(a[1], "onRewardedAdFailedToShow", "(L" + G + "AdError;)V", self["shown"] is true ? Error(G + "AdError", 1, "The ad has already been shown") : Error(G + "AdError", 2, "The ad is not ready"));
				self["loaded"] = false;
				self["shown"] = true;
				self["immersive"] = a.Length > 2 && (bool)a[2];
				Call(a[1], "onRewardedAdOpened", "()V");
				Paid(self);
				JavaObject reward = RewardFor(Unit(self));
				if (reward != null)
					Call(a[1], "onUserEarnedReward", RewardSig, reward);
				return Call(a[1], "onRewardedAdClosed", "()V");
			};
			rewarded["show.(Landroid/app/Activity;L" + G + "rewarded/RewardedAdCallback;)V"] = show;
			rewarded["show.(Landroid/app/Activity;L" + G + "rewarded/RewardedAdCallback;Z)V"] = show;
			rewarded["isLoaded.()Z"] = Get("loaded");
			AdAccessors(rewarded);

			JavaClass interstitial = Define(G + "rewardedinterstitial/RewardedInterstitialAd");
			JavaMethod loadInterstitial = (self, a) =>
			{
				int code = ErrorFor(a[1] as string);
				if (code >= 0)
					return Call(a[3], "onAdFailedToLoad", "(L" + G + "LoadAdError;)V", Error(G + "LoadAdError", code));
				JavaObject ad = JavaVM.New(S + "RewardedInterstitialAd");
				ad["unit"] = a[1];
				ad["request"] = a[2];
				Loaded(ad);
				return Call(a[3], "onAdLoaded", "(L" + G + "rewardedinterstitial/RewardedInterstitialAd;)V", ad);
			};
			interstitial["load.(Landroid/content/Context;Ljava/lang/String;L" + G + "AdRequest;L" + G + "rewardedinterstitial/RewardedInterstitialAdLoadCallback;)V"] = loadInterstitial;
			interstitial["load.(Landroid/content/Context;Ljava/lang/String;L" + G + "doubleclick/PublisherAdRequest;L" + G + "rewardedinterstitial/RewardedInterstitialAdLoadCallback;)V"] = loadInterstitial;
			JavaClass interstitialAd = Define(S + "RewardedInterstitialAd", interstitial.Name);
			interstitialAd["setFullScreenContentCallback.(L" + G + "FullScreenContentCallback;)V"] = Keep("fullScreen");
			interstitialAd["show.(Landroid/app/Activity;L" + G + "OnUserEarnedRewardListener;)V"] = (self, a) =>
			{
				object fullScreen = self["fullScreen"];
				if (self["shown"] is true)
					return Call(fullScreen, "onAdFailedToShowFullScreenContent", "(L" + G + "AdError;)V", Error(G + "AdError", 1, "The ad has already been shown"));
				self["shown"] = true;
				Call(fullScreen, "onAdShowedFullScreenContent", "()V");
				Paid(self);
				JavaObject reward = RewardFor(Unit(self));
				if (reward != null)
					Call(a[1], "onUserEarnedReward", RewardSig, reward);
				return Call(fullScreen, "onAdDismissedFullScreenContent", "()V");
			};
			AdAccessors(interstitialAd);
		}

		// What a successful load gives a full-screen ad: its metadata and response info.
		static void Loaded(JavaObject ad)
		{
			ad["metadata"] = Bundle(("ad_unit_id", Unit(ad)));
			JavaObject response = JavaVM.New(G + "ResponseInfo");
			response["responseId"] = Unit(ad) + "#" + ad.Handle;
			ad["response"] = response;
		}

		static void AdAccessors(JavaClass ad)
		{
			ad["getAdMetadata.()Landroid/os/Bundle;"] = (self, a) => self["metadata"] ?? Bundle();
			ad["getResponseInfo.()L" + G + "ResponseInfo;"] = Get("response");
			ad["getRewardItem.()L" + G + "rewarded/RewardItem;"] = (self, a) => self["response"] == null ? null : RewardFor(Unit(self));
			ad["setOnAdMetadataChangedListener.(L" + G + "rewarded/OnAdMetadataChangedListener;)V"] = Keep("metadataListener");
			ad["setOnPaidEventListener.(L" + G + "OnPaidEventListener;)V"] = Keep("paidListener");
			ad["setServerSideVerificationOptions.(L" + G + "rewarded/ServerSideVerificationOptions;)V"] = Keep("verification");
		}
	}
}
