/*
 * Event data for a dismissed banner screen, holding the adapter passed to the constructor, which
 * cannot be reassigned afterwards.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation {

	public class BannerDismissScreenEventArgs : global::System.EventArgs {

		public BannerDismissScreenEventArgs (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			this.adapter = adapter;
		}

		global::Google.Ads.Mediation.IMediationBannerAdapter adapter;
		public global::Google.Ads.Mediation.IMediationBannerAdapter Adapter {
			get { return adapter; }
		}
	}
}
