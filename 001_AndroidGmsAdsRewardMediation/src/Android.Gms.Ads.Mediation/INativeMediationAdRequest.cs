using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']"
	[Register ("com/google/android/gms/ads/mediation/NativeMediationAdRequest", "", "Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker")]
	public partial interface INativeMediationAdRequest : global::Android.Gms.Ads.Mediation.IMediationAdRequest {
		float AdVolume {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']/method[@name='getAdVolume' and count(parameter)=0]"
			[Register ("getAdVolume", "()F", "GetGetAdVolumeHandler:Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		bool IsAdMuted {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']/method[@name='isAdMuted' and count(parameter)=0]"
			[Register ("isAdMuted", "()Z", "GetIsAdMutedHandler:Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		bool IsAppInstallAdRequested {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']/method[@name='isAppInstallAdRequested' and count(parameter)=0]"
			[Register ("isAppInstallAdRequested", "()Z", "GetIsAppInstallAdRequestedHandler:Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		bool IsContentAdRequested {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']/method[@name='isContentAdRequested' and count(parameter)=0]"
			[Register ("isContentAdRequested", "()Z", "GetIsContentAdRequestedHandler:Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		bool IsUnifiedNativeAdRequested {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']/method[@name='isUnifiedNativeAdRequested' and count(parameter)=0]"
			[Register ("isUnifiedNativeAdRequested", "()Z", "GetIsUnifiedNativeAdRequestedHandler:Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		global::Android.Gms.Ads.Formats.NativeAdOptions NativeAdOptions {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']/method[@name='getNativeAdOptions' and count(parameter)=0]"
			[Register ("getNativeAdOptions", "()Lcom/google/android/gms/ads/formats/NativeAdOptions;", "GetGetNativeAdOptionsHandler:Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']/method[@name='zzuj' and count(parameter)=0]"
		[Register ("zzuj", "()Z", "GetZzujHandler:Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")]
		bool Zzuj ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='NativeMediationAdRequest']/method[@name='zzuk' and count(parameter)=0]"
		[Register ("zzuk", "()Ljava/util/Map;", "GetZzukHandler:Android.Gms.Ads.Mediation.INativeMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")]
		global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Boolean> Zzuk ();

	}
}
