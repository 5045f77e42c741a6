/*
 * Holds the Bundle passed to a listener's Zzb call, exposed unchanged as P0.
 */
namespace Android.Gms.Ads.Reward.Mediation
{
	public class ZzbEventArgs : global::System.EventArgs
	{
		private Android.OS.Bundle p0;
		
		public ZzbEventArgs (Android.OS.Bundle p0)
		{
			this.p0 = p0;
		}
		
		public Android.OS.Bundle P0
		{
			get { return p0; }
		}
	}
}
