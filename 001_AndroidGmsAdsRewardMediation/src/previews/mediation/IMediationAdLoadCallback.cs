using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdLoadCallback']"
	[Register ("com/google/android/gms/ads/mediation/MediationAdLoadCallback", "", "Android.Gms.Ads.Mediation.IMediationAdLoadCallbackInvoker")]
	public partial interface IMediationAdLoadCallback : IJavaObject, IJavaPeerable {
	}
}
