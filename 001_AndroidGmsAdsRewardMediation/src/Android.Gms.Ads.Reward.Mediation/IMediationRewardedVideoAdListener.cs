using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Reward.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']"
	[Register ("com/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListener", "", "Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker")]
	public partial interface IMediationRewardedVideoAdListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onAdClicked' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter']]"
		[Register ("onAdClicked", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V", "GetOnAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdClicked (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onAdClosed' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter']]"
		[Register ("onAdClosed", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V", "GetOnAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdClosed (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onAdFailedToLoad' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter'] and parameter[2][@type='int']]"
		[Register ("onAdFailedToLoad", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;I)V", "GetOnAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_IHandler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdFailedToLoad (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onAdLeftApplication' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter']]"
		[Register ("onAdLeftApplication", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V", "GetOnAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdLeftApplication (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onAdLoaded' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter']]"
		[Register ("onAdLoaded", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V", "GetOnAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdLoaded (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onAdOpened' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter']]"
		[Register ("onAdOpened", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V", "GetOnAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdOpened (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onInitializationFailed' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter'] and parameter[2][@type='int']]"
		[Register ("onInitializationFailed", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;I)V", "GetOnInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_IHandler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnInitializationFailed (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onInitializationSucceeded' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter']]"
		[Register ("onInitializationSucceeded", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V", "GetOnInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnInitializationSucceeded (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onRewarded' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter'] and parameter[2][@type='com.google.android.gms.ads.reward.RewardItem']]"
		[Register ("onRewarded", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;Lcom/google/android/gms/ads/reward/RewardItem;)V", "GetOnRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnRewarded (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, global::Android.Gms.Ads.Reward.IRewardItem p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onVideoCompleted' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter']]"
		[Register ("onVideoCompleted", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V", "GetOnVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnVideoCompleted (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='onVideoStarted' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter']]"
		[Register ("onVideoStarted", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V", "GetOnVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnVideoStarted (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']/method[@name='zzb' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("zzb", "(Landroid/os/Bundle;)V", "GetZzb_Landroid_os_Bundle_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void Zzb (global::Android.OS.Bundle p0);

	}
}
