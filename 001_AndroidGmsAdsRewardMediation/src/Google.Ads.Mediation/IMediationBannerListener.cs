using System;
using Android.Runtime;
using Java.Interop;

namespace Google.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationBannerListener']"
	[Register ("com/google/ads/mediation/MediationBannerListener", "", "Google.Ads.Mediation.IMediationBannerListenerInvoker")]
	public partial interface IMediationBannerListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationBannerListener']/method[@name='onClick' and count(parameter)=1 and parameter[1][@type='com.google.ads.mediation.MediationBannerAdapter']]"
		[Register ("onClick", "(Lcom/google/ads/mediation/MediationBannerAdapter;)V", "GetOnClick_Lcom_google_ads_mediation_MediationBannerAdapter_Handler:Google.Ads.Mediation.IMediationBannerListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnClick (global::Google.Ads.Mediation.IMediationBannerAdapter adapter);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationBannerListener']/method[@name='onDismissScreen' and count(parameter)=1 and parameter[1][@type='com.google.ads.mediation.MediationBannerAdapter']]"
		[Register ("onDismissScreen", "(Lcom/google/ads/mediation/MediationBannerAdapter;)V", "GetOnDismissScreen_Lcom_google_ads_mediation_MediationBannerAdapter_Handler:Google.Ads.Mediation.IMediationBannerListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnDismissScreen (global::Google.Ads.Mediation.IMediationBannerAdapter adapter);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationBannerListener']/method[@name='onFailedToReceiveAd' and count(parameter)=2 and parameter[1][@type='com.google.ads.mediation.MediationBannerAdapter'] and parameter[2][@type='com.google.ads.AdRequest.ErrorCode']]"
		[Register ("onFailedToReceiveAd", "(Lcom/google/ads/mediation/MediationBannerAdapter;Lcom/google/ads/AdRequest$ErrorCode;)V", "GetOnFailedToReceiveAd_Lcom_google_ads_mediation_MediationBannerAdapter_Lcom_google_ads_AdRequest_ErrorCode_Handler:Google.Ads.Mediation.IMediationBannerListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnFailedToReceiveAd (global::Google.Ads.Mediation.IMediationBannerAdapter adapter, global::Google.Ads.AdRequest.ErrorCode errorCode);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationBannerListener']/method[@name='onLeaveApplication' and count(parameter)=1 and parameter[1][@type='com.google.ads.mediation.MediationBannerAdapter']]"
		[Register ("onLeaveApplication", "(Lcom/google/ads/mediation/MediationBannerAdapter;)V", "GetOnLeaveApplication_Lcom_google_ads_mediation_MediationBannerAdapter_Handler:Google.Ads.Mediation.IMediationBannerListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnLeaveApplication (global::Google.Ads.Mediation.IMediationBannerAdapter adapter);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationBannerListener']/method[@name='onPresentScreen' and count(parameter)=1 and parameter[1][@type='com.google.ads.mediation.MediationBannerAdapter']]"
		[Register ("onPresentScreen", "(Lcom/google/ads/mediation/MediationBannerAdapter;)V", "GetOnPresentScreen_Lcom_google_ads_mediation_MediationBannerAdapter_Handler:Google.Ads.Mediation.IMediationBannerListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnPresentScreen (global::Google.Ads.Mediation.IMediationBannerAdapter adapter);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationBannerListener']/method[@name='onReceivedAd' and count(parameter)=1 and parameter[1][@type='com.google.ads.mediation.MediationBannerAdapter']]"
		[Register ("onReceivedAd", "(Lcom/google/ads/mediation/MediationBannerAdapter;)V", "GetOnReceivedAd_Lcom_google_ads_mediation_MediationBannerAdapter_Handler:Google.Ads.Mediation.IMediationBannerListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnReceivedAd (global::Google.Ads.Mediation.IMediationBannerAdapter adapter);

	}
}
