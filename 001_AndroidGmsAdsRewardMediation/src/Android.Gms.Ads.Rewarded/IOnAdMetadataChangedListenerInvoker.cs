using System;
using Android.Runtime;

namespace Android.Gms.Ads.Rewarded {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/rewarded/OnAdMetadataChangedListener", DoNotGenerateAcw=true)]
	internal class IOnAdMetadataChangedListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/rewarded/OnAdMetadataChangedListener", typeof (IOnAdMetadataChangedListenerInvoker));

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

		public static global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.rewarded.OnAdMetadataChangedListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnAdMetadataChangedListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onAdMetadataChanged;
#pragma warning disable 0169
		static Delegate GetOnAdMetadataChangedHandler ()
		{
			if (cb_onAdMetadataChanged == null)
				cb_onAdMetadataChanged = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdMetadataChanged);
			return cb_onAdMetadataChanged;
		}

		static void n_OnAdMetadataChanged (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdMetadataChanged ();
		}
#pragma warning restore 0169

		IntPtr id_onAdMetadataChanged;
		public unsafe void OnAdMetadataChanged ()
		{
			if (id_onAdMetadataChanged == IntPtr.Zero)
				id_onAdMetadataChanged = JNIEnv.GetMethodID (class_ref, "onAdMetadataChanged", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAdMetadataChanged);
		}

	}
}
