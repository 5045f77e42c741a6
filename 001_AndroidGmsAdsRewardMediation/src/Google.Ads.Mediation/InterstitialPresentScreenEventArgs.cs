/*
 * Event data whose only state is the IMediationInterstitialAdapter supplied at construction, which
 * can be read but never replaced afterwards.
 */
using Android.App;

namespace Google.Ads.Mediation
{
	public class InterstitialPresentScreenEventArgs : System.EventArgs
	{
		private IMediationInterstitialAdapter adapter;
			
		public InterstitialPresentScreenEventArgs(IMediationInterstitialAdapter adapter)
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
