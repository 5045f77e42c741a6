/*
 * Bridges a Java context-changed listener to a managed event. Creating the implementor also
 * constructs its Java counterpart, and each Java call to OnContextChanged raises Handler with the
 * stored sender and a ContextChangedEventArgs that carries the new context.
 */
using Android.Runtime;

namespace Android.Gms.Ads.Mediation {

	public class ContextChangedEventArgs : System.EventArgs {

		public ContextChangedEventArgs (Android.Content.Context p0)
		{
			this.p0 = p0;
		}

		Android.Content.Context p0;
		public Android.Content.Context P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/mediation/OnContextChangedListenerImplementor")]
	internal sealed class IOnContextChangedListenerImplementor : Java.Lang.Object, IOnContextChangedListener {
		object sender;

		/// <summary>
		/// Two-phase creation with the no-argument "()V" constructor: the Java instance is
		/// allocated first so this peer has a handle, then FinishCreateInstance runs the Java
		/// constructor on it.
		/// </summary>
		public IOnContextChangedListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/mediation/OnContextChangedListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public global::System.EventHandler<global::Android.Gms.Ads.Mediation.ContextChangedEventArgs> Handler;

		public void OnContextChanged (global::Android.Content.Context p0)
		{
			// Handler is copied to a local first so that a handler removed between the null check
			// and the call cannot lead to invoking null.
			global::System.EventHandler<global::Android.Gms.Ads.Mediation.ContextChangedEventArgs> __h = Handler;
			if (__h != null)
				__h (sender, new global::Android.Gms.Ads.Mediation.ContextChangedEventArgs (p0));
		}

		internal static bool __IsEmpty (IOnContextChangedListenerImplementor value)
		{
			// Reports whether no managed handlers remain attached.
			return value.Handler == null;
		}
	}
}
