/*
 * Immutable event data holding the one IMediationInterstitialAdapter passed to its constructor,
 * returned unchanged by the read-only Adapter property.
 */
using Android.App;

namespace Google.Ads.Mediation
{
	public class IntersitionalDismissScreenEventArgs : System.EventArgs
	{
		private IMediationInterstitialAdapter adapter;
		
		public IntersitionalDismissScreenEventArgs(IMediationInterstitialAdapter adapter)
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
