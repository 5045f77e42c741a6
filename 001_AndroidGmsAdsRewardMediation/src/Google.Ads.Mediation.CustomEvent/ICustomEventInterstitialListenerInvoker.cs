using System;
using Android.Runtime;

namespace Google.Ads.Mediation.CustomEvent
{
    [global::Android.Runtime.Register("com/google/ads/mediation/customevent/CustomEventInterstitialListener", DoNotGenerateAcw=true)]
    internal class ICustomEventInterstitialListenerInvoker : global::Java.Lang.Object, global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener
    {
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/google/ads/mediation/customevent/CustomEventInterstitialListener", typeof(ICustomEventInterstitialListenerInvoker));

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

        public static global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener GetObject(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener>(handle, transfer);
        }

        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance(handle), "com.google.ads.mediation.customevent.CustomEventInterstitialListener"));
            return handle;
        }

        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        public ICustomEventInterstitialListenerInvoker(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            IntPtr local_ref = JNIEnv.GetObjectClass(((global::Java.Lang.Object) this).Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        static Delegate cb_onReceivedAd;
#pragma warning disable 0169
        static Delegate GetOnReceivedAdHandler()
        {
            if (cb_onReceivedAd == null)
                cb_onReceivedAd = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_OnReceivedAd);
            return cb_onReceivedAd;
        }

        static void n_OnReceivedAd(IntPtr jnienv, IntPtr native__this)
        {
            global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnReceivedAd();
        }
#pragma warning restore 0169

        IntPtr id_onReceivedAd;
        public unsafe void OnReceivedAd()
        {
            if (id_onReceivedAd == IntPtr.Zero)
                id_onReceivedAd = JNIEnv.GetMethodID(class_ref, "onReceivedAd", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onReceivedAd);
        }

        IntPtr id_onDismissScreen;
        public unsafe void OnDismissScreen()
        {
            if (id_onDismissScreen == IntPtr.Zero)
                id_onDismissScreen = JNIEnv.GetMethodID(class_ref, "onDismissScreen", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onDismissScreen);
        }

        IntPtr id_onFailedToReceiveAd;
        public unsafe void OnFailedToReceiveAd()
        {
            if (id_onFailedToReceiveAd == IntPtr.Zero)
                id_onFailedToReceiveAd = JNIEnv.GetMethodID(class_ref, "onFailedToReceiveAd", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onFailedToReceiveAd);
        }

        IntPtr id_onLeaveApplication;
        public unsafe void OnLeaveApplication()
        {
            if (id_onLeaveApplication == IntPtr.Zero)
                id_onLeaveApplication = JNIEnv.GetMethodID(class_ref, "onLeaveApplication", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onLeaveApplication);
        }

        IntPtr id_onPresentScreen;
        public unsafe void OnPresentScreen()
        {
            if (id_onPresentScreen == IntPtr.Zero)
                id_onPresentScreen = JNIEnv.GetMethodID(class_ref, "onPresentScreen", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onPresentScreen);
        }

    }
}
