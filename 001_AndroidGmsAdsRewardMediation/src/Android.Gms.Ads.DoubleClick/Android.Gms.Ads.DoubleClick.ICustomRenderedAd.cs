using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.DoubleClick {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='CustomRenderedAd']"
	[Register ("com/google/android/gms/ads/doubleclick/CustomRenderedAd", "", "Android.Gms.Ads.DoubleClick.ICustomRenderedAdInvoker")]
	public partial interface ICustomRenderedAd : IJavaObject, IJavaPeerable {
		string BaseUrl {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='CustomRenderedAd']/method[@name='getBaseUrl' and count(parameter)=0]"
			[Register ("getBaseUrl", "()Ljava/lang/String;", "GetGetBaseUrlHandler:Android.Gms.Ads.DoubleClick.ICustomRenderedAdInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		string Content {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='CustomRenderedAd']/method[@name='getContent' and count(parameter)=0]"
			[Register ("getContent", "()Ljava/lang/String;", "GetGetContentHandler:Android.Gms.Ads.DoubleClick.ICustomRenderedAdInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='CustomRenderedAd']/method[@name='onAdRendered' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onAdRendered", "(Landroid/view/View;)V", "GetOnAdRendered_Landroid_view_View_Handler:Android.Gms.Ads.DoubleClick.ICustomRenderedAdInvoker, GooglePlayServices-v19.4.0-Android")]
		void OnAdRendered (global::Android.Views.View p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='CustomRenderedAd']/method[@name='recordClick' and count(parameter)=0]"
		[Register ("recordClick", "()V", "GetRecordClickHandler:Android.Gms.Ads.DoubleClick.ICustomRenderedAdInvoker, GooglePlayServices-v19.4.0-Android")]
		void RecordClick ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='CustomRenderedAd']/method[@name='recordImpression' and count(parameter)=0]"
		[Register ("recordImpression", "()V", "GetRecordImpressionHandler:Android.Gms.Ads.DoubleClick.ICustomRenderedAdInvoker, GooglePlayServices-v19.4.0-Android")]
		void RecordImpression ();

	}
}
