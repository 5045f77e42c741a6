/*
 * Event data for a banner leaving the application, holding the adapter passed to the constructor,
 * which cannot be reassigned afterwards.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation {

	public class BannerLeaveApplicationEventArgs : global::System.EventArgs {

		public BannerLeaveApplicationEventArgs (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			this.adapter = adapter;
		}

		global::Google.Ads.Mediation.IMediationBannerAdapter adapter;
		public global::Google.Ads.Mediation.IMediationBannerAdapter Adapter {
			get { return adapter; }
		}
	}
}
