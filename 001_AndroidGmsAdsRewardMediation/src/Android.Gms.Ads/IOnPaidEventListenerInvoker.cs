using System;
using Android.Runtime;

namespace Android.Gms.Ads {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/OnPaidEventListener", DoNotGenerateAcw=true)]
	internal class IOnPaidEventListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.IOnPaidEventListener {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/OnPaidEventListener", typeof (IOnPaidEventListenerInvoker));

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

		public static global::Android.Gms.Ads.IOnPaidEventListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IOnPaidEventListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.OnPaidEventListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnPaidEventListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}


		static Delegate cb_onPaidEvent_Lcom_google_android_gms_ads_AdValue_;
#pragma warning disable 0169
		static Delegate GetOnPaidEvent_Lcom_google_android_gms_ads_AdValue_Handler ()
		{
			if (cb_onPaidEvent_Lcom_google_android_gms_ads_AdValue_ == null)
				cb_onPaidEvent_Lcom_google_android_gms_ads_AdValue_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPaidEvent_Lcom_google_android_gms_ads_AdValue_);
			return cb_onPaidEvent_Lcom_google_android_gms_ads_AdValue_;
		}

		static void n_OnPaidEvent_Lcom_google_android_gms_ads_AdValue_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.IOnPaidEventListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IOnPaidEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.AdValue p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdValue> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnPaidEvent (p0);
		}
#pragma warning restore 0169

		IntPtr id_onPaidEvent_Lcom_google_android_gms_ads_AdValue_;
		public unsafe void OnPaidEvent (global::Android.Gms.Ads.AdValue p0)
		{
			if (id_onPaidEvent_Lcom_google_android_gms_ads_AdValue_ == IntPtr.Zero)
				id_onPaidEvent_Lcom_google_android_gms_ads_AdValue_ = JNIEnv.GetMethodID (class_ref, "onPaidEvent", "(Lcom/google/android/gms/ads/AdValue;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onPaidEvent_Lcom_google_android_gms_ads_AdValue_, __args);
		}
	}
}
