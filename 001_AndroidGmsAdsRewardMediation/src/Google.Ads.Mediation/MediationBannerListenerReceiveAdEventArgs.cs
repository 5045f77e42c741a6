/*
 * Event data for a received banner ad, holding the adapter passed to the constructor, which cannot
 * be reassigned afterwards.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation {

	public class BannerReceiveAdEventArgs : global::System.EventArgs {

		public BannerReceiveAdEventArgs (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			this.adapter = adapter;
		}

		global::Google.Ads.Mediation.IMediationBannerAdapter adapter;
		public global::Google.Ads.Mediation.IMediationBannerAdapter Adapter {
			get { return adapter; }
		}
	}
}
