using System;
using Android.Runtime;

namespace Android.Gms.Ads.Rewarded {

	[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/rewarded/OnAdMetadataChangedListenerImplementor")]
	internal sealed class IOnAdMetadataChangedListenerImplementor : global::Java.Lang.Object, IOnAdMetadataChangedListener {

		object sender;

		public IOnAdMetadataChangedListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/rewarded/OnAdMetadataChangedListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler Handler;

		public void OnAdMetadataChanged ()
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}
#pragma warning restore 0649

		internal static bool __IsEmpty (IOnAdMetadataChangedListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
