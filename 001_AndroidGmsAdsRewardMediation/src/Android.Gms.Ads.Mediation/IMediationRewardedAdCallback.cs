using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationRewardedAdCallback']"
	[Register ("com/google/android/gms/ads/mediation/MediationRewardedAdCallback", "", "Android.Gms.Ads.Mediation.IMediationRewardedAdCallbackInvoker")]
	public partial interface IMediationRewardedAdCallback : global::Android.Gms.Ads.Mediation.IMediationAdCallback {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationRewardedAdCallback']/method[@name='onAdFailedToShow' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdError']]"
		[Register ("onAdFailedToShow", "(Lcom/google/android/gms/ads/AdError;)V", "GetOnAdFailedToShow_Lcom_google_android_gms_ads_AdError_Handler:Android.Gms.Ads.Mediation.IMediationRewardedAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdFailedToShow (global::Android.Gms.Ads.AdError p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationRewardedAdCallback']/method[@name='onAdFailedToShow' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onAdFailedToShow", "(Ljava/lang/String;)V", "GetOnAdFailedToShow_Ljava_lang_String_Handler:Android.Gms.Ads.Mediation.IMediationRewardedAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdFailedToShow (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationRewardedAdCallback']/method[@name='onUserEarnedReward' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.rewarded.RewardItem']]"
		[Register ("onUserEarnedReward", "(Lcom/google/android/gms/ads/rewarded/RewardItem;)V", "GetOnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_Handler:Android.Gms.Ads.Mediation.IMediationRewardedAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnUserEarnedReward (global::Android.Gms.Ads.Rewarded.IRewardItem p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationRewardedAdCallback']/method[@name='onVideoComplete' and count(parameter)=0]"
		[Register ("onVideoComplete", "()V", "GetOnVideoCompleteHandler:Android.Gms.Ads.Mediation.IMediationRewardedAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnVideoComplete ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationRewardedAdCallback']/method[@name='onVideoStart' and count(parameter)=0]"
		[Register ("onVideoStart", "()V", "GetOnVideoStartHandler:Android.Gms.Ads.Mediation.IMediationRewardedAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnVideoStart ();

	}
}
