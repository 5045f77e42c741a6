/*
 * Bridges a Java immersive-mode callback to a .NET delegate: the Java peer calls
 * OnImmersiveModeUpdated, which wraps the boolean in ImmersiveModeUpdatedEventArgs and invokes
 * Handler with the sender stored at construction.
 */
using Android.Runtime;

namespace Android.Gms.Ads.Mediation {
	/// <summary>
	/// An implementation of Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListener
	/// which uses events to raise the corresponding Java interface methods.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/mediation/OnImmersiveModeUpdatedListenerImplementor")]
	internal sealed class IOnImmersiveModeUpdatedListenerImplementor : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListener {
		object sender;

		public IOnImmersiveModeUpdatedListenerImplementor (object sender)
			: base (
				Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/mediation/OnImmersiveModeUpdatedListenerImplementor", "()V"),
				Android.Runtime.JniHandleOwnership.TransferLocalRef)
		{
			// Completes the Java peer creation begun in the base call, before the sender is
			// stored.
			Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public global::System.EventHandler<global::Android.Gms.Ads.Mediation.ImmersiveModeUpdatedEventArgs> Handler;

		public void OnImmersiveModeUpdated (bool p0)
		{
			// Copying to a local means a handler removed between the null check and the call
			// cannot cause a null invocation.
			var __h = Handler;
			if (__h != null)
				__h (sender, new global::Android.Gms.Ads.Mediation.ImmersiveModeUpdatedEventArgs (p0));
		}

		/// <summary>
		/// True once no handlers remain subscribed.
		/// </summary>
		internal static bool __IsEmpty (global::Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListenerImplementor value)
		{
			return value.Handler == null;
		}

	} // IOnImmersiveModeUpdatedListenerImplementor
}
