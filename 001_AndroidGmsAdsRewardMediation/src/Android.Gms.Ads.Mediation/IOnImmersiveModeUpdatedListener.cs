using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='OnImmersiveModeUpdatedListener']"
	[Register ("com/google/android/gms/ads/mediation/OnImmersiveModeUpdatedListener", "", "Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListenerInvoker")]
	public partial interface IOnImmersiveModeUpdatedListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='OnImmersiveModeUpdatedListener']/method[@name='onImmersiveModeUpdated' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("onImmersiveModeUpdated", "(Z)V", "GetOnImmersiveModeUpdated_ZHandler:Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnImmersiveModeUpdated (bool p0);

	}
}
