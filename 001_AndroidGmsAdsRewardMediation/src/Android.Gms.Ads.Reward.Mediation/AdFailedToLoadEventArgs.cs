/*
 * Holds the adapter and the integer passed to a listener's OnAdFailedToLoad call, exposed
 * unchanged as P0 and P1.
 */
namespace Android.Gms.Ads.Reward.Mediation
{
	public class AdFailedToLoadEventArgs : global::System.EventArgs
	{
		private IMediationRewardedVideoAdAdapter p0;
		
		private int p1;
		
		public AdFailedToLoadEventArgs (IMediationRewardedVideoAdAdapter p0, int p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}
		
		public IMediationRewardedVideoAdAdapter P0
		{
			get { return p0; }
		}
		
		public int P1
		{
			get { return p1; }
		}
	}
}
