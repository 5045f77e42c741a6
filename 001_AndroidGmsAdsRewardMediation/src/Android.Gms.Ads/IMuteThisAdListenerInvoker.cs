using System;
using Android.Runtime;

namespace Android.Gms.Ads {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/MuteThisAdListener", DoNotGenerateAcw=true)]
	internal class IMuteThisAdListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.IMuteThisAdListener {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/MuteThisAdListener", typeof (IMuteThisAdListenerInvoker));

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

		public static global::Android.Gms.Ads.IMuteThisAdListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IMuteThisAdListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.MuteThisAdListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMuteThisAdListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}


		static Delegate cb_onAdMuted;
#pragma warning disable 0169
		static Delegate GetOnAdMutedHandler ()
		{
			if (cb_onAdMuted == null)
				cb_onAdMuted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdMuted);
			return cb_onAdMuted;
		}

		static void n_OnAdMuted (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.IMuteThisAdListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IMuteThisAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdMuted ();
		}
#pragma warning restore 0169

		IntPtr id_onAdMuted;
		public unsafe void OnAdMuted ()
		{
			if (id_onAdMuted == IntPtr.Zero)
				id_onAdMuted = JNIEnv.GetMethodID (class_ref, "onAdMuted", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAdMuted);
		}
	}
}
