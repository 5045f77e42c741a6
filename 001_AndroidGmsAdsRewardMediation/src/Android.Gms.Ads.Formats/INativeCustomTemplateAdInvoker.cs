using System;
using Android.Runtime;

namespace Android.Gms.Ads.Formats {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/NativeCustomTemplateAd", DoNotGenerateAcw=true)]
	internal class INativeCustomTemplateAdInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Formats.INativeCustomTemplateAd {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/formats/NativeCustomTemplateAd", typeof (INativeCustomTemplateAdInvoker));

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

		public static global::Android.Gms.Ads.Formats.INativeCustomTemplateAd GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.INativeCustomTemplateAd> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.formats.NativeCustomTemplateAd"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INativeCustomTemplateAdInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetText_Ljava_lang_String_Handler ()
		{
			if (cb_getText_Ljava_lang_String_ == null)
				cb_getText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetText_Ljava_lang_String_);
			return cb_getText_Ljava_lang_String_;
		}

		static IntPtr n_GetText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Formats.INativeCustomTemplateAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.INativeCustomTemplateAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return global::Java.Lang.CharSequence.ToLocalJniHandle (__this.GetTextFormatted (p0));
		}
#pragma warning restore 0169

		IntPtr id_getText_Ljava_lang_String_;
		public unsafe global::Java.Lang.ICharSequence GetTextFormatted (string p0)
		{
			if (id_getText_Ljava_lang_String_ == IntPtr.Zero)
				id_getText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getText", "(Ljava/lang/String;)Ljava/lang/CharSequence;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			var __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getText_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

	}
}
