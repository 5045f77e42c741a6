/*
 * Wraps a Java object that implements the immersive-mode-updated listener interface so managed
 * code can call onImmersiveModeUpdated on it with a boolean. The constructor checks the handle's
 * Java type with Validate, then keeps the object's runtime class as a global reference in
 * class_ref, which ThresholdClass reports and Dispose deletes before the base cleanup.
 * OnImmersiveModeUpdated resolves its method ID against class_ref on first use and caches it. The
 * static n_ callback handles calls arriving from Java: it finds the managed listener for the
 * incoming handle and forwards the boolean unchanged.
 */
using System;
using Android.Runtime;

namespace Android.Gms.Ads.Mediation {
	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/OnImmersiveModeUpdatedListener", DoNotGenerateAcw=true)]
	internal class IOnImmersiveModeUpdatedListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListener {

		/// <summary>
		/// Shared per-type JNI metadata for this listener interface, used by java_class_ref and
		/// ThresholdType.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/mediation/OnImmersiveModeUpdatedListener", typeof (IOnImmersiveModeUpdatedListenerInvoker));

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

		public static new global::Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException, naming the actual Java class, when the handle is not an
			// instance of the listener interface.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.mediation.OnImmersiveModeUpdatedListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnImmersiveModeUpdatedListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onImmersiveModeUpdated_Z;
		static Delegate GetOnImmersiveModeUpdated_ZHandler ()
		{
			if (cb_onImmersiveModeUpdated_Z == null)
				cb_onImmersiveModeUpdated_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnImmersiveModeUpdated_Z);
			return cb_onImmersiveModeUpdated_Z;
		}

		static void n_OnImmersiveModeUpdated_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			// DoNotTransfer leaves the incoming this reference owned by the JNI caller.
			global::Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnImmersiveModeUpdated (p0);
		}

		IntPtr id_onImmersiveModeUpdated_Z;
		public unsafe void OnImmersiveModeUpdated (bool p0)
		{
			if (id_onImmersiveModeUpdated_Z == IntPtr.Zero)
				id_onImmersiveModeUpdated_Z = JNIEnv.GetMethodID (class_ref, "onImmersiveModeUpdated", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			// The boolean goes straight into the single stack-allocated JValue; no reference
			// handling is needed for a primitive.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onImmersiveModeUpdated_Z, __args);
		}

	}
}
