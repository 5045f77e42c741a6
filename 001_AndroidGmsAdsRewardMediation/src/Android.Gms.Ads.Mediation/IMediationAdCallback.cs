using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdCallback']"
	[Register ("com/google/android/gms/ads/mediation/MediationAdCallback", "", "Android.Gms.Ads.Mediation.IMediationAdCallbackInvoker")]
	public partial interface IMediationAdCallback : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdCallback']/method[@name='onAdClosed' and count(parameter)=0]"
		[Register ("onAdClosed", "()V", "GetOnAdClosedHandler:Android.Gms.Ads.Mediation.IMediationAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdClosed ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdCallback']/method[@name='onAdOpened' and count(parameter)=0]"
		[Register ("onAdOpened", "()V", "GetOnAdOpenedHandler:Android.Gms.Ads.Mediation.IMediationAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdOpened ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdCallback']/method[@name='reportAdClicked' and count(parameter)=0]"
		[Register ("reportAdClicked", "()V", "GetReportAdClickedHandler:Android.Gms.Ads.Mediation.IMediationAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void ReportAdClicked ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdCallback']/method[@name='reportAdImpression' and count(parameter)=0]"
		[Register ("reportAdImpression", "()V", "GetReportAdImpressionHandler:Android.Gms.Ads.Mediation.IMediationAdCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void ReportAdImpression ();

	}
}
