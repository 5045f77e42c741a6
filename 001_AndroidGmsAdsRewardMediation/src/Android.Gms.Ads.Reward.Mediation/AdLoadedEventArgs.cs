/*
 * Holds the adapter passed to a listener's OnAdLoaded call, exposed unchanged as P0.
 */
namespace Android.Gms.Ads.Reward.Mediation
{
	public class AdLoadedEventArgs : global::System.EventArgs
	{
		private IMediationRewardedVideoAdAdapter p0;
		
		public AdLoadedEventArgs (IMediationRewardedVideoAdAdapter p0)
		{
			this.p0 = p0;
		}
		
		public IMediationRewardedVideoAdAdapter P0
		{
			get { return p0; }
		}
	}
}
