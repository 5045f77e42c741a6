using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='OnPaidEventListener']"
	[Register ("com/google/android/gms/ads/OnPaidEventListener", "", "Android.Gms.Ads.IOnPaidEventListenerInvoker")]
	public partial interface IOnPaidEventListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='OnPaidEventListener']/method[@name='onPaidEvent' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdValue']]"
		[Register ("onPaidEvent", "(Lcom/google/android/gms/ads/AdValue;)V", "GetOnPaidEvent_Lcom_google_android_gms_ads_AdValue_Handler:Android.Gms.Ads.IOnPaidEventListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnPaidEvent (global::Android.Gms.Ads.AdValue p0);

	}
}
