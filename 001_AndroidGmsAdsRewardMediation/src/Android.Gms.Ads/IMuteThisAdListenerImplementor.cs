using System;
using Android.Runtime;

namespace Android.Gms.Ads {

	[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/MuteThisAdListenerImplementor")]
	internal sealed class IMuteThisAdListenerImplementor : global::Java.Lang.Object, IMuteThisAdListener {

		object sender;

		public IMuteThisAdListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/MuteThisAdListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler Handler;
#pragma warning restore 0649

		public void OnAdMuted ()
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		internal static bool __IsEmpty (IMuteThisAdListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
