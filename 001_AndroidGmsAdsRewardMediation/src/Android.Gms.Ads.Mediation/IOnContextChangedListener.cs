using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='OnContextChangedListener']"
	[Register ("com/google/android/gms/ads/mediation/OnContextChangedListener", "", "Android.Gms.Ads.Mediation.IOnContextChangedListenerInvoker")]
	public partial interface IOnContextChangedListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='OnContextChangedListener']/method[@name='onContextChanged' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("onContextChanged", "(Landroid/content/Context;)V", "GetOnContextChanged_Landroid_content_Context_Handler:Android.Gms.Ads.Mediation.IOnContextChangedListenerInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnContextChanged (global::Android.Content.Context p0);

	}
}
