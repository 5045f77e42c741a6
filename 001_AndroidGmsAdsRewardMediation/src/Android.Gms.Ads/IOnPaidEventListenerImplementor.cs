using System;
using Android.Runtime;

namespace Android.Gms.Ads {

	[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/OnPaidEventListenerImplementor")]
	internal sealed class IOnPaidEventListenerImplementor : global::Java.Lang.Object, IOnPaidEventListener {

		object sender;

		public IOnPaidEventListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/OnPaidEventListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<PaidEventEventArgs> Handler;
#pragma warning restore 0649

		public void OnPaidEvent (global::Android.Gms.Ads.AdValue p0)
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new PaidEventEventArgs (p0));
		}

		internal static bool __IsEmpty (IOnPaidEventListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
