using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.DoubleClick {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='OnCustomRenderedAdLoadedListener']"
	[Register ("com/google/android/gms/ads/doubleclick/OnCustomRenderedAdLoadedListener", "", "Android.Gms.Ads.DoubleClick.IOnCustomRenderedAdLoadedListenerInvoker")]
	public partial interface IOnCustomRenderedAdLoadedListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='OnCustomRenderedAdLoadedListener']/method[@name='onCustomRenderedAdLoaded' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.doubleclick.CustomRenderedAd']]"
		[Register ("onCustomRenderedAdLoaded", "(Lcom/google/android/gms/ads/doubleclick/CustomRenderedAd;)V", "GetOnCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_Handler:Android.Gms.Ads.DoubleClick.IOnCustomRenderedAdLoadedListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnCustomRenderedAdLoaded (global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd p0);

	}
}
