using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Reward.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdAdapter']"
	[Register ("com/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter", "", "Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapterInvoker")]
	public partial interface IMediationRewardedVideoAdAdapter : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdAdapter']/method[@name='initialize' and count(parameter)=6 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.google.android.gms.ads.mediation.MediationAdRequest'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdListener'] and parameter[5][@type='android.os.Bundle'] and parameter[6][@type='android.os.Bundle']]"
		[Register ("initialize", "(Landroid/content/Context;Lcom/google/android/gms/ads/mediation/MediationAdRequest;Ljava/lang/String;Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListener;Landroid/os/Bundle;Landroid/os/Bundle;)V", "GetInitialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void Initialize (global::Android.Content.Context p0, global::Android.Gms.Ads.Mediation.IMediationAdRequest p1, string p2, global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener p3, global::Android.OS.Bundle p4, global::Android.OS.Bundle p5);

		bool IsInitialized {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdAdapter']/method[@name='isInitialized' and count(parameter)=0]"
			[Register ("isInitialized", "()Z", "GetIsInitializedHandler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapterInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdAdapter']/method[@name='loadAd' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.ads.mediation.MediationAdRequest'] and parameter[2][@type='android.os.Bundle'] and parameter[3][@type='android.os.Bundle']]"
		[Register ("loadAd", "(Lcom/google/android/gms/ads/mediation/MediationAdRequest;Landroid/os/Bundle;Landroid/os/Bundle;)V", "GetLoadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_Handler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void LoadAd (global::Android.Gms.Ads.Mediation.IMediationAdRequest p0, global::Android.OS.Bundle p1, global::Android.OS.Bundle p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdAdapter']/method[@name='onDestroy' and count(parameter)=0]"
		[Register ("onDestroy", "()V", "GetOnDestroyHandler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnDestroy ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdAdapter']/method[@name='onPause' and count(parameter)=0]"
		[Register ("onPause", "()V", "GetOnPauseHandler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnPause ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdAdapter']/method[@name='onResume' and count(parameter)=0]"
		[Register ("onResume", "()V", "GetOnResumeHandler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnResume ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdAdapter']/method[@name='showVideo' and count(parameter)=0]"
		[Register ("showVideo", "()V", "GetShowVideoHandler:Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void ShowVideo ();

	}
}
