using System;

using Android.Runtime;

namespace Android.Gms.Ads.Formats {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd']"
	public partial interface INativeCustomTemplateAd : IJavaObject {

	} // Android.Gms.Ads.Formats.INativeCustomTemplateAd

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd.OnCustomClickListener']"
	[Register ("com/google/android/gms/ads/formats/NativeCustomTemplateAd$OnCustomClickListener", "", "Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomClickListenerInvoker")]
	public partial interface INativeCustomTemplateAdOnCustomClickListener : IJavaObject {

		/// <java-name>
		/// onCustomClick
		/// </java-name>
		[Register ("onCustomClick", "(Lcom/google/android/gms/ads/formats/NativeCustomTemplateAd;Ljava/lang/String;)V", "GetOnCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_Handler:Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomClickListenerInvoker, GooglePlayServices-v19.4.0-Android, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]
		void OnCustomClick (global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0, string p1);

	} // Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomClickListener

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd.OnCustomTemplateAdLoadedListener']"
	[Register ("com/google/android/gms/ads/formats/NativeCustomTemplateAd$OnCustomTemplateAdLoadedListener", "", "Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerInvoker")]
	public partial interface INativeCustomTemplateAdOnCustomTemplateAdLoadedListener : IJavaObject {

		/// <java-name>
		/// onCustomTemplateAdLoaded
		/// </java-name>
		[Register ("onCustomTemplateAdLoaded", "(Lcom/google/android/gms/ads/formats/NativeCustomTemplateAd;)V", "GetOnCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Handler:Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerInvoker, GooglePlayServices-v19.4.0-Android, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]
		void OnCustomTemplateAdLoaded (global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0);

	} // Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomTemplateAdLoadedListener
} // Android.Gms.Ads.Formats
