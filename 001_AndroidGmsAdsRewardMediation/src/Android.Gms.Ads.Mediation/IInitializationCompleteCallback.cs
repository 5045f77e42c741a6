using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='InitializationCompleteCallback']"
	[Register ("com/google/android/gms/ads/mediation/InitializationCompleteCallback", "", "Android.Gms.Ads.Mediation.IInitializationCompleteCallbackInvoker")]
	public partial interface IInitializationCompleteCallback : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='InitializationCompleteCallback']/method[@name='onInitializationFailed' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onInitializationFailed", "(Ljava/lang/String;)V", "GetOnInitializationFailed_Ljava_lang_String_Handler:Android.Gms.Ads.Mediation.IInitializationCompleteCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnInitializationFailed (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='InitializationCompleteCallback']/method[@name='onInitializationSucceeded' and count(parameter)=0]"
		[Register ("onInitializationSucceeded", "()V", "GetOnInitializationSucceededHandler:Android.Gms.Ads.Mediation.IInitializationCompleteCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnInitializationSucceeded ();

	}
}
