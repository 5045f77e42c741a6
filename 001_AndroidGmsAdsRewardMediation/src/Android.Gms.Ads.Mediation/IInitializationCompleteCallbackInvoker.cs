using System;
using Android.Runtime;

namespace Android.Gms.Ads.Mediation {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/InitializationCompleteCallback", DoNotGenerateAcw=true)]
	internal class IInitializationCompleteCallbackInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/mediation/InitializationCompleteCallback", typeof (IInitializationCompleteCallbackInvoker));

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

		public static global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.mediation.InitializationCompleteCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IInitializationCompleteCallbackInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onInitializationFailed_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnInitializationFailed_Ljava_lang_String_Handler ()
		{
			if (cb_onInitializationFailed_Ljava_lang_String_ == null)
				cb_onInitializationFailed_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnInitializationFailed_Ljava_lang_String_);
			return cb_onInitializationFailed_Ljava_lang_String_;
		}

		static void n_OnInitializationFailed_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnInitializationFailed (p0);
		}
#pragma warning restore 0169

		IntPtr id_onInitializationFailed_Ljava_lang_String_;
		public unsafe void OnInitializationFailed (string p0)
		{
			if (id_onInitializationFailed_Ljava_lang_String_ == IntPtr.Zero)
				id_onInitializationFailed_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onInitializationFailed", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onInitializationFailed_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_onInitializationSucceeded;
#pragma warning disable 0169
		static Delegate GetOnInitializationSucceededHandler ()
		{
			if (cb_onInitializationSucceeded == null)
				cb_onInitializationSucceeded = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnInitializationSucceeded);
			return cb_onInitializationSucceeded;
		}

		static void n_OnInitializationSucceeded (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnInitializationSucceeded ();
		}
#pragma warning restore 0169

		IntPtr id_onInitializationSucceeded;
		public unsafe void OnInitializationSucceeded ()
		{
			if (id_onInitializationSucceeded == IntPtr.Zero)
				id_onInitializationSucceeded = JNIEnv.GetMethodID (class_ref, "onInitializationSucceeded", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onInitializationSucceeded);
		}

	}
}
