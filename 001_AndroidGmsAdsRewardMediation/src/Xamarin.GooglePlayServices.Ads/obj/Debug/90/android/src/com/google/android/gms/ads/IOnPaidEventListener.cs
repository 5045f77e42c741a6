using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='OnPaidEventListener']"
	[Register ("com/google/android/gms/ads/OnPaidEventListener", "", "Android.Gms.Ads.IOnPaidEventListenerInvoker")]
	public partial interface IOnPaidEventListener : IJavaObject, IJavaPeerable {
	}
}
