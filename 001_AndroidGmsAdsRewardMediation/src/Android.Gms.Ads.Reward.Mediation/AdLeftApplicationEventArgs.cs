/*
 * Holds the adapter passed to a listener's OnAdLeftApplication call, exposed unchanged as P0 for
 * handlers.
 */
namespace Android.Gms.Ads.Reward.Mediation
{
	public class AdLeftApplicationEventArgs : global::System.EventArgs
	{
		private IMediationRewardedVideoAdAdapter p0;
		
		public AdLeftApplicationEventArgs (IMediationRewardedVideoAdAdapter p0)
		{
			this.p0 = p0;
		}
		
		public IMediationRewardedVideoAdAdapter P0
		{
			get { return p0; }
		}
	}
}
