using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdLoadCallback']"
	[Register ("com/google/android/gms/ads/mediation/MediationAdLoadCallback", "", "Android.Gms.Ads.Mediation.IMediationAdLoadCallbackInvoker")]
	public partial interface IMediationAdLoadCallback : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdLoadCallback']/method[@name='onFailure' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onFailure", "(Ljava/lang/String;)V", "GetOnFailure_Ljava_lang_String_Handler:Android.Gms.Ads.Mediation.IMediationAdLoadCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnFailure (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdLoadCallback']/method[@name='onSuccess' and count(parameter)=1 and parameter[1][@type='MediationAdT']]"
		[Register ("onSuccess", "(Ljava/lang/Object;)Ljava/lang/Object;", "GetOnSuccess_Ljava_lang_Object_Handler:Android.Gms.Ads.Mediation.IMediationAdLoadCallbackInvoker, GooglePlayServices-v19.4.0-Android")]
		global::Java.Lang.Object OnSuccess (global::Java.Lang.Object p0);

	}
}
