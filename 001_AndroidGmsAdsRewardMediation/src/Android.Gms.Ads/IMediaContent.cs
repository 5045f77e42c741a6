using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads']/interface[@name='MediaContent']"
	[Register ("com/google/android/gms/ads/MediaContent", "", "Android.Gms.Ads.IMediaContentInvoker")]
	public partial interface IMediaContent : IJavaObject, IJavaPeerable {
	}
}
