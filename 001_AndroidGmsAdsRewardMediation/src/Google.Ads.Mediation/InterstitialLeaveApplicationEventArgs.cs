/*
 * Immutable event data carrying one IMediationInterstitialAdapter, stored unchecked by the
 * constructor and exposed through the read-only Adapter property.
 */
using Android.App;

namespace Google.Ads.Mediation
{
	public class InterstitialLeaveApplicationEventArgs : System.EventArgs
	{
		private IMediationInterstitialAdapter adapter;
			
		public InterstitialLeaveApplicationEventArgs(IMediationInterstitialAdapter adapter)
		{
			this.adapter = adapter;
		}
	
		public IMediationInterstitialAdapter Adapter{
			get{
				return adapter;
			}
		}
	}
}
