using System;

using Android.Runtime;

namespace Android.Gms.Ads.Formats {
	public partial interface INativeCustomTemplateAd {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd']/method[@name='getText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getText", "(Ljava/lang/String;)Ljava/lang/CharSequence;", "GetGetText_Ljava_lang_String_Handler:Android.Gms.Ads.Formats.INativeCustomTemplateAdInvoker, GooglePlayServices-v19.4.0-Android")]
		global::Java.Lang.ICharSequence GetTextFormatted (string p0);

	} // Android.Gms.Ads.Formats.INativeCustomTemplateAd
} // Android.Gms.Ads.Formats
