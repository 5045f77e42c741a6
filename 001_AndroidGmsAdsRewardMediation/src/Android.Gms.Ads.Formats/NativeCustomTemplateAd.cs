/*
 * Exposes the Java custom template ad class to .NET as an abstract type that holds the video asset
 * name constant. It also defines an obsolete alias type that cannot be used at all.
 */
using System;

using Android.Runtime;

namespace Android.Gms.Ads.Formats {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='NativeCustomTemplateAd']"
	[Register ("com/google/android/gms/ads/formats/NativeCustomTemplateAd", DoNotGenerateAcw=true)]
	public abstract class NativeCustomTemplateAd : Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='NativeCustomTemplateAd']/field[@name='ASSET_NAME_VIDEO']"
		[Register ("ASSET_NAME_VIDEO")]
		public const string AssetNameVideo = (string) "_videoMediaView";

		/// <summary>
		/// Internal, so only this assembly can derive from the type.
		/// </summary>
		internal NativeCustomTemplateAd ()
		{
		}
	}

	/// <summary>
	/// Marked obsolete with the error flag set, so any reference to it fails to compile. Its
	/// private constructor also blocks instances and outside subclasses.
	/// </summary>
	[Register ("com/google/android/gms/ads/formats/NativeCustomTemplateAd", DoNotGenerateAcw=true)]
	[Obsolete ("Use the 'NativeCustomTemplateAd' type. This type will be removed in a future release.", true)]
	public abstract class NativeCustomTemplateAdConsts : Android.Gms.Ads.Formats.NativeCustomTemplateAd {
		
		private NativeCustomTemplateAdConsts ()
		{
		}
	}
}
