/*
 * Holds the adapter passed to a listener's OnVideoCompleted call, exposed unchanged as P0.
 */
namespace Android.Gms.Ads.Reward.Mediation
{
	public class VideoCompletedEventArgs : global::System.EventArgs
	{
		private IMediationRewardedVideoAdAdapter p0;
		
		public VideoCompletedEventArgs (IMediationRewardedVideoAdAdapter p0)
		{
			this.p0 = p0;
		}
		
		public IMediationRewardedVideoAdAdapter P0
		{
			get { return p0; }
		}
	}
}
