/*
 * Holds the adapter and the reward item passed to a listener's OnRewarded call, exposed unchanged
 * as P0 and P1.
 */
namespace Android.Gms.Ads.Reward.Mediation
{
	public class RewardedEventArgs : global::System.EventArgs
	{
		private IMediationRewardedVideoAdAdapter p0;
		
		private IRewardItem p1;
		
		public RewardedEventArgs (IMediationRewardedVideoAdAdapter p0, IRewardItem p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}
		
		public IMediationRewardedVideoAdAdapter P0
		{
			get { return p0; }
		}
		
		public IRewardItem P1
		{
			get { return p1; }
		}
	}
}
