using System;
using Android.Runtime;

namespace Android.Gms.Ads.Reward.Mediation {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter", DoNotGenerateAcw=true)]
	internal class IMediationRewardedVideoAdAdapterInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter", typeof (IMediationRewardedVideoAdAdapterInvoker));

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

		public static global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdAdapter"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMediationRewardedVideoAdAdapterInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetInitialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_Handler ()
		{
			if (cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_ == null)
				cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLLL_V) n_Initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_);
			return cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_;
		}

		static void n_Initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4, IntPtr native_p5)
		{
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Mediation.IMediationAdRequest p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener p3 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p4 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p4, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p5 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p5, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (p0, p1, p2, p3, p4, p5);
		}
#pragma warning restore 0169

		IntPtr id_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_;
		public unsafe void Initialize (global::Android.Content.Context p0, global::Android.Gms.Ads.Mediation.IMediationAdRequest p1, string p2, global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener p3, global::Android.OS.Bundle p4, global::Android.OS.Bundle p5)
		{
			if (id_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_ == IntPtr.Zero)
				id_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "initialize", "(Landroid/content/Context;Lcom/google/android/gms/ads/mediation/MediationAdRequest;Ljava/lang/String;Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListener;Landroid/os/Bundle;Landroid/os/Bundle;)V");
			IntPtr native_p2 = JNIEnv.NewString (p2);
			JValue* __args = stackalloc JValue [6];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (native_p2);
			__args [3] = new JValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new JValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
			__args [5] = new JValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_, __args);
			JNIEnv.DeleteLocalRef (native_p2);
		}

		static Delegate cb_isInitialized;
#pragma warning disable 0169
		static Delegate GetIsInitializedHandler ()
		{
			if (cb_isInitialized == null)
				cb_isInitialized = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsInitialized);
			return cb_isInitialized;
		}

		static bool n_IsInitialized (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsInitialized;
		}
#pragma warning restore 0169

		IntPtr id_isInitialized;
		public unsafe bool IsInitialized {
			get {
				if (id_isInitialized == IntPtr.Zero)
					id_isInitialized = JNIEnv.GetMethodID (class_ref, "isInitialized", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isInitialized);
			}
		}

		static Delegate cb_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetLoadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_Handler ()
		{
			if (cb_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_ == null)
				cb_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_LoadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_);
			return cb_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_;
		}

		static void n_LoadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Mediation.IMediationAdRequest p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p1 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p2 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.LoadAd (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_;
		public unsafe void LoadAd (global::Android.Gms.Ads.Mediation.IMediationAdRequest p0, global::Android.OS.Bundle p1, global::Android.OS.Bundle p2)
		{
			if (id_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_ == IntPtr.Zero)
				id_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "loadAd", "(Lcom/google/android/gms/ads/mediation/MediationAdRequest;Landroid/os/Bundle;Landroid/os/Bundle;)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_, __args);
		}

		static Delegate cb_onDestroy;
#pragma warning disable 0169
		static Delegate GetOnDestroyHandler ()
		{
			if (cb_onDestroy == null)
				cb_onDestroy = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnDestroy);
			return cb_onDestroy;
		}

		static void n_OnDestroy (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDestroy ();
		}
#pragma warning restore 0169

		IntPtr id_onDestroy;
		public unsafe void OnDestroy ()
		{
			if (id_onDestroy == IntPtr.Zero)
				id_onDestroy = JNIEnv.GetMethodID (class_ref, "onDestroy", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDestroy);
		}

		static Delegate cb_onPause;
#pragma warning disable 0169
		static Delegate GetOnPauseHandler ()
		{
			if (cb_onPause == null)
				cb_onPause = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnPause);
			return cb_onPause;
		}

		static void n_OnPause (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnPause ();
		}
#pragma warning restore 0169

		IntPtr id_onPause;
		public unsafe void OnPause ()
		{
			if (id_onPause == IntPtr.Zero)
				id_onPause = JNIEnv.GetMethodID (class_ref, "onPause", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onPause);
		}

		static Delegate cb_onResume;
#pragma warning disable 0169
		static Delegate GetOnResumeHandler ()
		{
			if (cb_onResume == null)
				cb_onResume = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnResume);
			return cb_onResume;
		}

		static void n_OnResume (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnResume ();
		}
#pragma warning restore 0169

		IntPtr id_onResume;
		public unsafe void OnResume ()
		{
			if (id_onResume == IntPtr.Zero)
				id_onResume = JNIEnv.GetMethodID (class_ref, "onResume", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onResume);
		}

		static Delegate cb_showVideo;
#pragma warning disable 0169
		static Delegate GetShowVideoHandler ()
		{
			if (cb_showVideo == null)
				cb_showVideo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowVideo);
			return cb_showVideo;
		}

		static void n_ShowVideo (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowVideo ();
		}
#pragma warning restore 0169

		IntPtr id_showVideo;
		public unsafe void ShowVideo ()
		{
			if (id_showVideo == IntPtr.Zero)
				id_showVideo = JNIEnv.GetMethodID (class_ref, "showVideo", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_showVideo);
		}

	}
}
