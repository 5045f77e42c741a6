using System;
using Android.Runtime;

namespace Google.Ads.Mediation.CustomEvent
{
    [global::Android.Runtime.Register("com/google/ads/mediation/customevent/CustomEventInterstitial", DoNotGenerateAcw=true)]
    internal class ICustomEventInterstitialInvoker : global::Java.Lang.Object, global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitial
    {
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/google/ads/mediation/customevent/CustomEventInterstitial", typeof(ICustomEventInterstitialInvoker));

        static IntPtr java_class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        IntPtr class_ref;

        public static global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitial GetObject(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitial>(handle, transfer);
        }

        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance(handle), "com.google.ads.mediation.customevent.CustomEventInterstitial"));
            return handle;
        }

        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        public ICustomEventInterstitialInvoker(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            IntPtr local_ref = JNIEnv.GetObjectClass(((global::Java.Lang.Object) this).Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        static Delegate cb_requestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_;
#pragma warning disable 0169
        static Delegate GetRequestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_Handler()
        {
            if (cb_requestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_ == null)
                cb_requestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLLLLLL_V) n_RequestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_);
            return cb_requestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_;
        }

        static void n_RequestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4, IntPtr native_p5)
        {
            global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitial __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitial>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener p0 = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener>(native_p0, JniHandleOwnership.DoNotTransfer);
            global::Android.App.Activity p1 = global::Java.Lang.Object.GetObject<global::Android.App.Activity>(native_p1, JniHandleOwnership.DoNotTransfer);
            string p2 = JNIEnv.GetString(native_p2, JniHandleOwnership.DoNotTransfer);
            string p3 = JNIEnv.GetString(native_p3, JniHandleOwnership.DoNotTransfer);
            global::Google.Ads.Mediation.MediationAdRequest p4 = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.MediationAdRequest>(native_p4, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object p5 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native_p5, JniHandleOwnership.DoNotTransfer);
            __this.RequestInterstitialAd(p0, p1, p2, p3, p4, p5);
        }
#pragma warning restore 0169

        IntPtr id_requestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_;
        public unsafe void RequestInterstitialAd(global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener p0, global::Android.App.Activity p1, string p2, string p3, global::Google.Ads.Mediation.MediationAdRequest p4, global::Java.Lang.Object p5)
        {
            if (id_requestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_ == IntPtr.Zero)
                id_requestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_ = JNIEnv.GetMethodID(class_ref, "requestInterstitialAd", "(Lcom/google/ads/mediation/customevent/CustomEventInterstitialListener;Landroid/app/Activity;Ljava/lang/String;Ljava/lang/String;Lcom/google/ads/mediation/MediationAdRequest;Ljava/lang/Object;)V");
            IntPtr native_p2 = JNIEnv.NewString(p2);
            IntPtr native_p3 = JNIEnv.NewString(p3);
            JValue* __args = stackalloc JValue[6];
            __args[0] = new JValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            __args[1] = new JValue((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
            __args[2] = new JValue(native_p2);
            __args[3] = new JValue(native_p3);
            __args[4] = new JValue((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
            __args[5] = new JValue((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_requestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_, __args);
            JNIEnv.DeleteLocalRef(native_p2);
            JNIEnv.DeleteLocalRef(native_p3);
        }

        static Delegate cb_showInterstitial;
#pragma warning disable 0169
        static Delegate GetShowInterstitialHandler()
        {
            if (cb_showInterstitial == null)
                cb_showInterstitial = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_ShowInterstitial);
            return cb_showInterstitial;
        }

        static void n_ShowInterstitial(IntPtr jnienv, IntPtr native__this)
        {
            global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitial __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitial>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ShowInterstitial();
        }
#pragma warning restore 0169

        IntPtr id_showInterstitial;
        public unsafe void ShowInterstitial()
        {
            if (id_showInterstitial == IntPtr.Zero)
                id_showInterstitial = JNIEnv.GetMethodID(class_ref, "showInterstitial", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_showInterstitial);
        }

    }
}
