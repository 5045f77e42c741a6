/*
 * Holds the adapter passed to a listener's OnAdClicked call, exposed unchanged as P0.
 */
namespace Android.Gms.Ads.Reward.Mediation
{
	public class AdClickedEventArgs : global::System.EventArgs
	{
		private IMediationRewardedVideoAdAdapter p0;
		
		public AdClickedEventArgs (IMediationRewardedVideoAdAdapter p0)
		{
			this.p0 = p0;
		}
		
		public IMediationRewardedVideoAdAdapter P0
		{
			get { return p0; }
		}
	}
}
