/*
 * Java-visible listener that turns each IMediationRewardedVideoAdListener call into a .NET
 * event-handler call. The constructor creates the Java peer under the registered Java name and
 * stores a sender object. Each listener method reads its matching handler field once and, if it is
 * set, calls it with that sender and a new EventArgs holding the call's arguments. A call with no
 * handler attached does nothing. __IsEmpty returns true only when all twelve handler fields are
 * null.
 */
using System;

using Android.Runtime;

namespace Android.Gms.Ads.Reward.Mediation {
	/// <summary>
	/// Uses the same Java class name that the constructor passes to StartCreateInstance.
	/// </summary>
	[Register ("mono/com/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListenerImplementor")]
	internal sealed class IMediationRewardedVideoAdListenerImplementor : Java.Lang.Object, IMediationRewardedVideoAdListener
	{
	    /// <summary>
	    /// Passed as the sender to every handler, in place of this listener object.
	    /// </summary>
	    private Object sender;


		/// <summary>
		/// StartCreateInstance allocates the Java object and this wrapper takes its local
		/// reference. FinishCreateInstance then runs the no-argument Java constructor before sender
		/// is stored.
		/// </summary>
		public IMediationRewardedVideoAdListenerImplementor (Object sender) : base (
			Android.Runtime.JNIEnv.StartCreateInstance (
				"mono/com/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListenerImplementor", "()V"),
					Android.Runtime.JniHandleOwnership.TransferLocalRef)
		{
			Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

		public void OnAdClicked (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0) {
			// Copying the field to a local first means the null check and the call see the same
			// delegate, even if the field is cleared in between.
			var __handler = OnAdClickedHandler;
			if (__handler != null)
				__handler (this.sender, new AdClickedEventArgs (p0));
		}

		public void OnAdClosed (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0) {
			var __handler = OnAdClosedHandler;
			if (__handler != null)
				__handler (this.sender, new AdClosedEventArgs (p0));
		}

		/// <summary>
		/// The integer p1 is passed through unchanged, together with the adapter.
		/// </summary>
		public void OnAdFailedToLoad (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, int p1) {
			var __handler = OnAdFailedToLoadHandler;
			if (__handler != null)
				__handler (this.sender, new AdFailedToLoadEventArgs (p0,p1));
		}

		public void OnAdLeftApplication (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0) {
			var __handler = OnAdLeftApplicationHandler;
			if (__handler != null)
				__handler (this.sender, new AdLeftApplicationEventArgs (p0));
		}

		public void OnAdLoaded (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0) {
			var __handler = OnAdLoadedHandler;
			if (__handler != null)
				__handler (this.sender, new AdLoadedEventArgs (p0));
		}

		public void OnAdOpened (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0) {
			var __handler = OnAdOpenedHandler;
			if (__handler != null)
				__handler (this.sender, new AdOpenedEventArgs (p0));
		}

		/// <summary>
		/// Same pattern: the adapter and the integer p1 go unchanged into
		/// InitializationFailedEventArgs.
		/// </summary>
		public void OnInitializationFailed (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, int p1) {
			var __handler = OnInitializationFailedHandler;
			if (__handler != null)
				__handler (this.sender, new InitializationFailedEventArgs (p0,p1));
		}

		public void OnInitializationSucceeded (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0) {
			var __handler = OnInitializationSucceededHandler;
			if (__handler != null)
				__handler (this.sender, new InitializationSucceededEventArgs (p0));
		}

		/// <summary>
		/// The reward item is passed through unchanged, together with the adapter.
		/// </summary>
		public void OnRewarded (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, Android.Gms.Ads.Reward.IRewardItem p1) {
			var __handler = OnRewardedHandler;
			if (__handler != null)
				__handler (this.sender, new RewardedEventArgs (p0,p1));
		}

		public void OnVideoCompleted (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0) {
			var __handler = OnVideoCompletedHandler;
			if (__handler != null)
				__handler (this.sender, new VideoCompletedEventArgs (p0));
		}

		public void OnVideoStarted (Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0) {
			var __handler = OnVideoStartedHandler;
			if (__handler != null)
				__handler (this.sender, new VideoStartedEventArgs (p0));
		}

		/// <summary>
		/// Forwards the Bundle to ZzbHandler in the same way as the other methods.
		/// </summary>
		public void Zzb (Android.OS.Bundle p0) {
			var __handler = ZzbHandler;
			if (__handler != null)
				__handler (this.sender, new ZzbEventArgs (p0));
		}

		/// <summary>
		/// These are public fields, not events: assigning with = replaces any earlier handler,
		/// while += combines them.
		/// </summary>
		public EventHandler <AdClickedEventArgs> OnAdClickedHandler;

		public EventHandler <AdClosedEventArgs> OnAdClosedHandler;

		public EventHandler <AdFailedToLoadEventArgs> OnAdFailedToLoadHandler;

		public EventHandler <AdLeftApplicationEventArgs> OnAdLeftApplicationHandler;

		public EventHandler <AdLoadedEventArgs> OnAdLoadedHandler;

		public EventHandler <AdOpenedEventArgs> OnAdOpenedHandler;

		public EventHandler <InitializationFailedEventArgs> OnInitializationFailedHandler;

		public EventHandler <InitializationSucceededEventArgs> OnInitializationSucceededHandler;

		public EventHandler <RewardedEventArgs> OnRewardedHandler;

		public EventHandler <VideoCompletedEventArgs> OnVideoCompletedHandler;

		public EventHandler <VideoStartedEventArgs> OnVideoStartedHandler;

		public EventHandler <ZzbEventArgs> ZzbHandler;

		/// <summary>
		/// True only when all twelve handler fields are null; a null value throws, because its
		/// fields are read directly.
		/// </summary>
		internal static bool __IsEmpty (IMediationRewardedVideoAdListenerImplementor value) {
			return value.OnAdClickedHandler == null && value.OnAdClosedHandler == null && value.OnAdFailedToLoadHandler == null && value.OnAdLeftApplicationHandler == null && value.OnAdLoadedHandler == null && value.OnAdOpenedHandler == null && value.OnInitializationFailedHandler == null && value.OnInitializationSucceededHandler == null && value.OnRewardedHandler == null && value.OnVideoCompletedHandler == null && value.OnVideoStartedHandler == null && value.ZzbHandler == null;
		}
	}
}
