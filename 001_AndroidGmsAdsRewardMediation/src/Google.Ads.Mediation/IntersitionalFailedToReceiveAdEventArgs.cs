/*
 * Immutable event data that pairs an IMediationInterstitialAdapter with an AdRequest.ErrorCode.
 * The constructor stores both as given, with no null checks, and read-only properties return them.
 */
using Android.App;

namespace Google.Ads.Mediation
{
	public class IntersitionalFailedToReceiveAdEventArgs : System.EventArgs
	{
		private IMediationInterstitialAdapter adapter;
		private AdRequest.ErrorCode errorCode;
			
		public IntersitionalFailedToReceiveAdEventArgs(IMediationInterstitialAdapter adapter, AdRequest.ErrorCode errorCode)
		{
			this.adapter = adapter;
			this.errorCode = errorCode;
		}
	
		public IMediationInterstitialAdapter Adapter{
			get{
				return adapter;
			}
		}
		
		public AdRequest.ErrorCode ErrorCode{
			get{
				return errorCode;
			}
		}
	}
}
