using System;
using Android.Runtime;
using Java.Interop;

namespace Google.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationBannerAdapter']"
	[Register ("com/google/ads/mediation/MediationBannerAdapter", "", "Google.Ads.Mediation.IMediationBannerAdapterInvoker")]
	public partial interface IMediationBannerAdapter : IJavaObject, IJavaPeerable {
	}
}
