/*
 * Wraps a Java object that implements the context-changed listener interface so managed code can
 * call onContextChanged on it. The constructor checks the handle's type with Validate and keeps
 * the object's runtime class as a global reference in class_ref, which Dispose deletes.
 * OnContextChanged looks up the Java method ID against class_ref once, caches it, and passes the
 * context as a single JNI argument. The static n_ callback handles calls arriving from Java: it
 * finds the managed listener and the managed context for the incoming handles and forwards the
 * call. GetOnContextChanged_Landroid_content_Context_Handler creates the delegate for that
 * callback once and caches it for all instances.
 */
using System;
using Android.Runtime;

namespace Android.Gms.Ads.Mediation {
	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/OnContextChangedListener", DoNotGenerateAcw=true)]
	internal class IOnContextChangedListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IOnContextChangedListener {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/mediation/OnContextChangedListener", typeof (IOnContextChangedListenerInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static new global::Android.Gms.Ads.Mediation.IOnContextChangedListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Android.Gms.Ads.Mediation.IOnContextChangedListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.mediation.OnContextChangedListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnContextChangedListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onContextChanged_Landroid_content_Context_;
		static Delegate GetOnContextChanged_Landroid_content_Context_Handler ()
		{
			if (cb_onContextChanged_Landroid_content_Context_ == null)
				cb_onContextChanged_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnContextChanged_Landroid_content_Context_);
			return cb_onContextChanged_Landroid_content_Context_;
		}

		static void n_OnContextChanged_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Mediation.IOnContextChangedListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IOnContextChangedListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The context argument is also wrapped with DoNotTransfer, since its reference belongs
			// to the JNI caller.
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnContextChanged (p0);
		}

		IntPtr id_onContextChanged_Landroid_content_Context_;
		public unsafe void OnContextChanged (global::Android.Content.Context p0)
		{
			if (id_onContextChanged_Landroid_content_Context_ == IntPtr.Zero)
				id_onContextChanged_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "onContextChanged", "(Landroid/content/Context;)V");
			// Space for the single argument is allocated on the stack, so nothing has to be freed
			// after the call.
			JValue* __args = stackalloc JValue [1];
			// A null context becomes a zero handle, which Java receives as null.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onContextChanged_Landroid_content_Context_, __args);
		}

	}
}
