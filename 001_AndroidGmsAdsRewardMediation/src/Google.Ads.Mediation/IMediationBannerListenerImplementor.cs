/*
 * Wraps a newly created Java object so that Java can raise the six banner listener callbacks into
 * .NET event handlers. Each callback reads one public handler field and, if it is set, invokes it
 * with the stored sender and a matching event-args object. The event-args object carries the
 * adapter, and the error code in the failure case. A callback whose handler is unset does nothing.
 * __IsEmpty lets callers check whether any handler is still attached.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation {

	[global::Android.Runtime.Register ("mono/com/google/ads/mediation/MediationBannerListenerImplementor")]
	internal sealed class IMediationBannerListenerImplementor : global::Java.Lang.Object, global::Google.Ads.Mediation.IMediationBannerListener {

		/// <summary>
		/// Passed as the first argument to every handler in place of this Java peer.
		/// </summary>
		object sender;

		/// <summary>
		/// StartCreateInstance allocates the Java object for the "()V" constructor, and
		/// TransferLocalRef gives that local reference to the base class to own.
		/// </summary>
		public IMediationBannerListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/ads/mediation/MediationBannerListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Runs the Java no-argument constructor only after the managed peer is bound to the
			// handle, so callbacks made during construction can reach this object.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}
#pragma warning disable 0649
		public EventHandler<ClickEventArgs> OnClickHandler;
#pragma warning restore 0649

		public void OnClick (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			// Copying the field to a local first means a handler removed between the null check
			// and the call cannot cause a NullReferenceException; the other five callbacks do the
			// same.
			var __h = OnClickHandler;
			if (__h != null)
				__h (sender, new ClickEventArgs (adapter));
		}
#pragma warning disable 0649
		public EventHandler<BannerDismissScreenEventArgs> OnDismissScreenHandler;
#pragma warning restore 0649

		public void OnDismissScreen (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			var __h = OnDismissScreenHandler;
			if (__h != null)
				__h (sender, new BannerDismissScreenEventArgs (adapter));
		}
#pragma warning disable 0649
		public EventHandler<BannerFailedToReceiveAdEventArgs> OnFailedToReceiveAdHandler;
#pragma warning restore 0649

		public void OnFailedToReceiveAd (global::Google.Ads.Mediation.IMediationBannerAdapter adapter, global::Google.Ads.AdRequest.ErrorCode errorCode)
		{
			var __h = OnFailedToReceiveAdHandler;
			if (__h != null)
				__h (sender, new BannerFailedToReceiveAdEventArgs (adapter, errorCode));
		}
#pragma warning disable 0649
		public EventHandler<BannerLeaveApplicationEventArgs> OnLeaveApplicationHandler;
#pragma warning restore 0649

		public void OnLeaveApplication (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			var __h = OnLeaveApplicationHandler;
			if (__h != null)
				__h (sender, new BannerLeaveApplicationEventArgs (adapter));
		}
#pragma warning disable 0649
		public EventHandler<BannerPresentScreenEventArgs> OnPresentScreenHandler;
#pragma warning restore 0649

		public void OnPresentScreen (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			var __h = OnPresentScreenHandler;
			if (__h != null)
				__h (sender, new BannerPresentScreenEventArgs (adapter));
		}
#pragma warning disable 0649
		public EventHandler<BannerReceiveAdEventArgs> OnReceivedAdHandler;
#pragma warning restore 0649

		public void OnReceivedAd (global::Google.Ads.Mediation.IMediationBannerAdapter adapter)
		{
			var __h = OnReceivedAdHandler;
			if (__h != null)
				__h (sender, new BannerReceiveAdEventArgs (adapter));
		}

		internal static bool __IsEmpty (IMediationBannerListenerImplementor value)
		{
			// True only when all six handler fields are null; a single assigned handler makes it
			// false.
			return value.OnClickHandler == null && value.OnDismissScreenHandler == null && value.OnFailedToReceiveAdHandler == null && value.OnLeaveApplicationHandler == null && value.OnPresentScreenHandler == null && value.OnReceivedAdHandler == null;
		}
	}
}
