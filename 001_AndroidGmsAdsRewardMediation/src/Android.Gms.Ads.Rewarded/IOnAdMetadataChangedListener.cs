using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Rewarded {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/interface[@name='OnAdMetadataChangedListener']"
	[Register ("com/google/android/gms/ads/rewarded/OnAdMetadataChangedListener", "", "Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListenerInvoker")]
	public partial interface IOnAdMetadataChangedListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/interface[@name='OnAdMetadataChangedListener']/method[@name='onAdMetadataChanged' and count(parameter)=0]"
		[Register ("onAdMetadataChanged", "()V", "GetOnAdMetadataChangedHandler:Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdMetadataChanged ();

	}
}
