/*
 * Holds a single IMediationInterstitialAdapter fixed at construction and exposes it to event
 * handlers through a getter-only Adapter property.
 */
using Android.App;

namespace Google.Ads.Mediation
{
	public class InterstitialReceiveAdEventArgs : System.EventArgs
	{
		private IMediationInterstitialAdapter adapter;
			
		public InterstitialReceiveAdEventArgs(IMediationInterstitialAdapter adapter)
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
