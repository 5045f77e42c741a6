using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NetworkExtras']"
	[Register ("com/google/android/gms/ads/mediation/NetworkExtras", "", "Android.Gms.Ads.Mediation.INetworkExtrasInvoker")]
	public partial interface INetworkExtras : IJavaObject, IJavaPeerable {
	}
}
