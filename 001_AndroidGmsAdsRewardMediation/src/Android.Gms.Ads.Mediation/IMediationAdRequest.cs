using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdRequest']"
	[Register ("com/google/android/gms/ads/mediation/MediationAdRequest", "", "Android.Gms.Ads.Mediation.IMediationAdRequestInvoker")]
	public partial interface IMediationAdRequest : IJavaObject, IJavaPeerable {
		global::Java.Util.Date Birthday {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdRequest']/method[@name='getBirthday' and count(parameter)=0]"
			[Register ("getBirthday", "()Ljava/util/Date;", "GetGetBirthdayHandler:Android.Gms.Ads.Mediation.IMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		int Gender {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdRequest']/method[@name='getGender' and count(parameter)=0]"
			[Register ("getGender", "()I", "GetGetGenderHandler:Android.Gms.Ads.Mediation.IMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		bool IsDesignedForFamilies {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdRequest']/method[@name='isDesignedForFamilies' and count(parameter)=0]"
			[Register ("isDesignedForFamilies", "()Z", "GetIsDesignedForFamiliesHandler:Android.Gms.Ads.Mediation.IMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		bool IsTesting {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdRequest']/method[@name='isTesting' and count(parameter)=0]"
			[Register ("isTesting", "()Z", "GetIsTestingHandler:Android.Gms.Ads.Mediation.IMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		global::System.Collections.Generic.ICollection<string> Keywords {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdRequest']/method[@name='getKeywords' and count(parameter)=0]"
			[Register ("getKeywords", "()Ljava/util/Set;", "GetGetKeywordsHandler:Android.Gms.Ads.Mediation.IMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		global::Android.Locations.Location Location {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdRequest']/method[@name='getLocation' and count(parameter)=0]"
			[Register ("getLocation", "()Landroid/location/Location;", "GetGetLocationHandler:Android.Gms.Ads.Mediation.IMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/interface[@name='MediationAdRequest']/method[@name='taggedForChildDirectedTreatment' and count(parameter)=0]"
		[Register ("taggedForChildDirectedTreatment", "()I", "GetTaggedForChildDirectedTreatmentHandler:Android.Gms.Ads.Mediation.IMediationAdRequestInvoker, GooglePlayServices-v19.4.0-Android")]
		int TaggedForChildDirectedTreatment ();

	}
}
