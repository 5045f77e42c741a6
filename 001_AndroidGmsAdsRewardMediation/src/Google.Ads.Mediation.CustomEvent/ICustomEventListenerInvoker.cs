using System;
using Android.Runtime;

namespace Google.Ads.Mediation.CustomEvent
{
    [global::Android.Runtime.Register("com/google/ads/mediation/customevent/CustomEventListener", DoNotGenerateAcw=true)]
    internal class ICustomEventListenerInvoker : global::Java.Lang.Object, global::Google.Ads.Mediation.CustomEvent.ICustomEventListener
    {
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/google/ads/mediation/customevent/CustomEventListener", typeof(ICustomEventListenerInvoker));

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

        public static global::Google.Ads.Mediation.CustomEvent.ICustomEventListener GetObject(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventListener>(handle, transfer);
        }

        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance(handle), "com.google.ads.mediation.customevent.CustomEventListener"));
            return handle;
        }

        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        public ICustomEventListenerInvoker(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            IntPtr local_ref = JNIEnv.GetObjectClass(((global::Java.Lang.Object) this).Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        static Delegate cb_onDismissScreen;
#pragma warning disable 0169
        static Delegate GetOnDismissScreenHandler()
        {
            if (cb_onDismissScreen == null)
                cb_onDismissScreen = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_OnDismissScreen);
            return cb_onDismissScreen;
        }

        static void n_OnDismissScreen(IntPtr jnienv, IntPtr native__this)
        {
            global::Google.Ads.Mediation.CustomEvent.ICustomEventListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnDismissScreen();
        }
#pragma warning restore 0169

        IntPtr id_onDismissScreen;
        public unsafe void OnDismissScreen()
        {
            if (id_onDismissScreen == IntPtr.Zero)
                id_onDismissScreen = JNIEnv.GetMethodID(class_ref, "onDismissScreen", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onDismissScreen);
        }

        static Delegate cb_onFailedToReceiveAd;
#pragma warning disable 0169
        static Delegate GetOnFailedToReceiveAdHandler()
        {
            if (cb_onFailedToReceiveAd == null)
                cb_onFailedToReceiveAd = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_OnFailedToReceiveAd);
            return cb_onFailedToReceiveAd;
        }

        static void n_OnFailedToReceiveAd(IntPtr jnienv, IntPtr native__this)
        {
            global::Google.Ads.Mediation.CustomEvent.ICustomEventListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnFailedToReceiveAd();
        }
#pragma warning restore 0169

        IntPtr id_onFailedToReceiveAd;
        public unsafe void OnFailedToReceiveAd()
        {
            if (id_onFailedToReceiveAd == IntPtr.Zero)
                id_onFailedToReceiveAd = JNIEnv.GetMethodID(class_ref, "onFailedToReceiveAd", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onFailedToReceiveAd);
        }

        static Delegate cb_onLeaveApplication;
#pragma warning disable 0169
        static Delegate GetOnLeaveApplicationHandler()
        {
            if (cb_onLeaveApplication == null)
                cb_onLeaveApplication = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_OnLeaveApplication);
            return cb_onLeaveApplication;
        }

        static void n_OnLeaveApplication(IntPtr jnienv, IntPtr native__this)
        {
            global::Google.Ads.Mediation.CustomEvent.ICustomEventListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnLeaveApplication();
        }
#pragma warning restore 0169

        IntPtr id_onLeaveApplication;
        public unsafe void OnLeaveApplication()
        {
            if (id_onLeaveApplication == IntPtr.Zero)
                id_onLeaveApplication = JNIEnv.GetMethodID(class_ref, "onLeaveApplication", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onLeaveApplication);
        }

        static Delegate cb_onPresentScreen;
#pragma warning disable 0169
        static Delegate GetOnPresentScreenHandler()
        {
            if (cb_onPresentScreen == null)
                cb_onPresentScreen = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_OnPresentScreen);
            return cb_onPresentScreen;
        }

        static void n_OnPresentScreen(IntPtr jnienv, IntPtr native__this)
        {
            global::Google.Ads.Mediation.CustomEvent.ICustomEventListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.CustomEvent.ICustomEventListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnPresentScreen();
        }
#pragma warning restore 0169

        IntPtr id_onPresentScreen;
        public unsafe void OnPresentScreen()
        {
            if (id_onPresentScreen == IntPtr.Zero)
                id_onPresentScreen = JNIEnv.GetMethodID(class_ref, "onPresentScreen", "()V");
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object) this).Handle, id_onPresentScreen);
        }

    }
}
