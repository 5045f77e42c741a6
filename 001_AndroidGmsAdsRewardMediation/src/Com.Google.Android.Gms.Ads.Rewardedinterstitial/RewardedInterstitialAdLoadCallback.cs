using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Gms.Ads.Rewardedinterstitial
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.rewardedinterstitial']/class[@name='RewardedInterstitialAdLoadCallback']"
    [global::Android.Runtime.Register("com/google/android/gms/ads/rewardedinterstitial/RewardedInterstitialAdLoadCallback", DoNotGenerateAcw=true)]
    public abstract class RewardedInterstitialAdLoadCallback : global::Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("com/google/android/gms/ads/rewardedinterstitial/RewardedInterstitialAdLoadCallback", typeof(RewardedInterstitialAdLoadCallback));

        internal static new IntPtr class_ref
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
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        protected RewardedInterstitialAdLoadCallback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads.rewardedinterstitial']/class[@name='RewardedInterstitialAdLoadCallback']/constructor[@name='RewardedInterstitialAdLoadCallback' and count(parameter)=0]"
        [Register(".ctor", "()V", "")]
        public unsafe RewardedInterstitialAdLoadCallback() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            const string __id = "()V";
            var __r = _members.InstanceMethods.StartCreateInstance(__id, ((object) this).GetType(), null);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, this, null);
        }

        static Delegate cb_onAdFailedToLoad_Lcom_google_android_gms_ads_LoadAdError_;
#pragma warning disable 0169
        static Delegate GetOnAdFailedToLoad_Lcom_google_android_gms_ads_LoadAdError_Handler()
        {
            if (cb_onAdFailedToLoad_Lcom_google_android_gms_ads_LoadAdError_ == null)
                cb_onAdFailedToLoad_Lcom_google_android_gms_ads_LoadAdError_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_OnAdFailedToLoad_Lcom_google_android_gms_ads_LoadAdError_);
            return cb_onAdFailedToLoad_Lcom_google_android_gms_ads_LoadAdError_;
        }

        static void n_OnAdFailedToLoad_Lcom_google_android_gms_ads_LoadAdError_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Google.Android.Gms.Ads.Rewardedinterstitial.RewardedInterstitialAdLoadCallback __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Gms.Ads.Rewardedinterstitial.RewardedInterstitialAdLoadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Ads.LoadAdError p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.LoadAdError>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnAdFailedToLoad(p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewardedinterstitial']/class[@name='RewardedInterstitialAdLoadCallback']/method[@name='onAdFailedToLoad' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.LoadAdError']]"
        [Register("onAdFailedToLoad", "(Lcom/google/android/gms/ads/LoadAdError;)V", "GetOnAdFailedToLoad_Lcom_google_android_gms_ads_LoadAdError_Handler")]
        public virtual unsafe void OnAdFailedToLoad(global::Android.Gms.Ads.LoadAdError p0)
        {
            const string __id = "onAdFailedToLoad.(Lcom/google/android/gms/ads/LoadAdError;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            GC.KeepAlive(p0);
        }

        static Delegate cb_onAdLoaded_Lcom_google_android_gms_ads_rewardedinterstitial_RewardedInterstitialAd_;
#pragma warning disable 0169
        static Delegate GetOnAdLoaded_Lcom_google_android_gms_ads_rewardedinterstitial_RewardedInterstitialAd_Handler()
        {
            if (cb_onAdLoaded_Lcom_google_android_gms_ads_rewardedinterstitial_RewardedInterstitialAd_ == null)
                cb_onAdLoaded_Lcom_google_android_gms_ads_rewardedinterstitial_RewardedInterstitialAd_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_OnAdLoaded_Lcom_google_android_gms_ads_rewardedinterstitial_RewardedInterstitialAd_);
            return cb_onAdLoaded_Lcom_google_android_gms_ads_rewardedinterstitial_RewardedInterstitialAd_;
        }

        static void n_OnAdLoaded_Lcom_google_android_gms_ads_rewardedinterstitial_RewardedInterstitialAd_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Google.Android.Gms.Ads.Rewardedinterstitial.RewardedInterstitialAdLoadCallback __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Gms.Ads.Rewardedinterstitial.RewardedInterstitialAdLoadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Android.Gms.Ads.Rewardedinterstitial.RewardedInterstitialAd p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Gms.Ads.Rewardedinterstitial.RewardedInterstitialAd>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnAdLoaded(p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewardedinterstitial']/class[@name='RewardedInterstitialAdLoadCallback']/method[@name='onAdLoaded' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.rewardedinterstitial.RewardedInterstitialAd']]"
        [Register("onAdLoaded", "(Lcom/google/android/gms/ads/rewardedinterstitial/RewardedInterstitialAd;)V", "GetOnAdLoaded_Lcom_google_android_gms_ads_rewardedinterstitial_RewardedInterstitialAd_Handler")]
        public virtual unsafe void OnAdLoaded(global::Com.Google.Android.Gms.Ads.Rewardedinterstitial.RewardedInterstitialAd p0)
        {
            const string __id = "onAdLoaded.(Lcom/google/android/gms/ads/rewardedinterstitial/RewardedInterstitialAd;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            GC.KeepAlive(p0);
        }
    }
}
