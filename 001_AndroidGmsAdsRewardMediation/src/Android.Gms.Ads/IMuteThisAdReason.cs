using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='MuteThisAdReason']"
	[Register ("com/google/android/gms/ads/MuteThisAdReason", "", "Android.Gms.Ads.IMuteThisAdReasonInvoker")]
	public partial interface IMuteThisAdReason : IJavaObject, IJavaPeerable {
	}
}
