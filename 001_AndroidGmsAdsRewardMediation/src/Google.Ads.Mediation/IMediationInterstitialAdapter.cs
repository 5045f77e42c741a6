using System;
using Android.Runtime;
using Java.Interop;

namespace Google.Ads.Mediation
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationInterstitialAdapter']"
	[Register ("com/google/ads/mediation/MediationInterstitialAdapter", "", "Google.Ads.Mediation.IMediationInterstitialAdapterInvoker")]
	public partial interface IMediationInterstitialAdapter : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationInterstitialAdapter']/method[@name='requestInterstitialAd' and count(parameter)=5 and parameter[1][@type='com.google.ads.mediation.MediationInterstitialListener'] and parameter[2][@type='android.app.Activity'] and parameter[3][@type='com.google.ads.mediation.MediationServerParameters'] and parameter[4][@type='com.google.ads.mediation.MediationAdRequest'] and parameter[5][@type='com.google.ads.mediation.NetworkExtras']]"
		[Register ("requestInterstitialAd", "(Lcom/google/ads/mediation/MediationInterstitialListener;Landroid/app/Activity;Lcom/google/ads/mediation/MediationServerParameters;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/NetworkExtras;)V", "GetRequestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_Handler:Google.Ads.Mediation.IMediationInterstitialAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void RequestInterstitialAd (global::Google.Ads.Mediation.IMediationInterstitialListener p0, global::Android.App.Activity p1, global::Java.Lang.Object p2, global::Google.Ads.Mediation.MediationAdRequest p3, global::Java.Lang.Object p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationInterstitialAdapter']/method[@name='showInterstitial' and count(parameter)=0]"
		[Register ("showInterstitial", "()V", "GetShowInterstitialHandler:Google.Ads.Mediation.IMediationInterstitialAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void ShowInterstitial ();

		global::Java.Lang.Class AdditionalParametersType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationInterstitialAdapter']/method[@name='getAdditionalParametersType' and count(parameter)=0]"
			[Register ("getAdditionalParametersType", "()Ljava/lang/Class;", "GetGetAdditionalParametersTypeHandler:Google.Ads.Mediation.IMediationInterstitialAdapterInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		global::Java.Lang.Class ServerParametersType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationInterstitialAdapter']/method[@name='getServerParametersType' and count(parameter)=0]"
			[Register ("getServerParametersType", "()Ljava/lang/Class;", "GetGetServerParametersTypeHandler:Google.Ads.Mediation.IMediationInterstitialAdapterInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationInterstitialAdapter']/method[@name='destroy' and count(parameter)=0]"
		[Register ("destroy", "()V", "GetDestroyHandler:Google.Ads.Mediation.IMediationInterstitialAdapterInvoker, GooglePlayServices-v19.4.0-Android")]
		void Destroy ();

	}
}
