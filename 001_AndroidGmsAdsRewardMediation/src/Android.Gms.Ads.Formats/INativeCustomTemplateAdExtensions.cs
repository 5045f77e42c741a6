/*
 * Adds a string form of GetTextFormatted to the ad interface, returning null when the sequence is
 * null.
 */
#pragma warning disable 1591



namespace Android.Gms.Ads.Formats {
	public static class INativeCustomTemplateAdExtensions {

		public static string GetText (this Android.Gms.Ads.Formats.INativeCustomTemplateAd self, string p0)
		{
			global::Java.Lang.ICharSequence __rsval = self.GetTextFormatted (p0);
			return __rsval?.ToString ();
		}
	}
}

#pragma warning restore 1591
