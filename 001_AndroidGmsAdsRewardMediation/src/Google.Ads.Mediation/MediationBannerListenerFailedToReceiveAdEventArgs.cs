/*
 * Event data for a failed banner ad request, holding the reporting adapter and its error code;
 * both are set once in the constructor and are only readable afterwards.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation {

	public class BannerFailedToReceiveAdEventArgs : global::System.EventArgs {

		public BannerFailedToReceiveAdEventArgs (global::Google.Ads.Mediation.IMediationBannerAdapter adapter, global::Google.Ads.AdRequest.ErrorCode errorCode)
		{
			this.adapter = adapter;
			this.errorCode = errorCode;
		}

		global::Google.Ads.Mediation.IMediationBannerAdapter adapter;
		public global::Google.Ads.Mediation.IMediationBannerAdapter Adapter {
			get { return adapter; }
		}

		/// <summary>
		/// Holds the error code exactly as it reached the listener callback.
		/// </summary>
		global::Google.Ads.AdRequest.ErrorCode errorCode;
		public global::Google.Ads.AdRequest.ErrorCode ErrorCode {
			get { return errorCode; }
		}
	}
}
