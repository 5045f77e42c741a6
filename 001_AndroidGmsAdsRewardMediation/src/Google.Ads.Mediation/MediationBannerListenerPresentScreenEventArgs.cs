/*
 * Event data for a banner presenting a screen, holding the adapter passed to the constructor,
 * which cannot be reassigned afterwards.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation {

	public class BannerPresentScreenEventArgs : global::System.EventArgs {

		public BannerPresentScreenEventArgs (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			this.adapter = adapter;
		}

		global::Google.Ads.Mediation.IMediationBannerAdapter adapter;
		public global::Google.Ads.Mediation.IMediationBannerAdapter Adapter {
			get { return adapter; }
		}
	}
}
