using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='MuteThisAdListener']"
	[Register ("com/google/android/gms/ads/MuteThisAdListener", "", "Android.Gms.Ads.IMuteThisAdListenerInvoker")]
	public partial interface IMuteThisAdListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='MuteThisAdListener']/method[@name='onAdMuted' and count(parameter)=0]"
		[Register ("onAdMuted", "()V", "GetOnAdMutedHandler:Android.Gms.Ads.IMuteThisAdListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdMuted ();

	}
}
