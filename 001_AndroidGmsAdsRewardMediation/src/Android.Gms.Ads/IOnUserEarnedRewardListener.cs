using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='OnUserEarnedRewardListener']"
	[Register ("com/google/android/gms/ads/OnUserEarnedRewardListener", "", "Android.Gms.Ads.IOnUserEarnedRewardListenerInvoker")]
	public partial interface IOnUserEarnedRewardListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='OnUserEarnedRewardListener']/method[@name='onUserEarnedReward' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.rewarded.RewardItem']]"
		[Register ("onUserEarnedReward", "(Lcom/google/android/gms/ads/rewarded/RewardItem;)V", "GetOnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_Handler:Android.Gms.Ads.IOnUserEarnedRewardListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnUserEarnedReward (global::Android.Gms.Ads.Rewarded.IRewardItem p0);

	}
}
