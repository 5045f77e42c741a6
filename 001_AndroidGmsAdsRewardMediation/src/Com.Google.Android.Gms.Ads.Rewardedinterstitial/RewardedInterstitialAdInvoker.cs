using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Gms.Ads.Rewardedinterstitial
{
    [global::Android.Runtime.Register("com/google/android/gms/ads/rewardedinterstitial/RewardedInterstitialAd", DoNotGenerateAcw=true)]
    internal class RewardedInterstitialAdInvoker : RewardedInterstitialAd
    {
        public RewardedInterstitialAdInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) {}

        static readonly JniPeerMembers _members = new XAPeerMembers("com/google/android/gms/ads/rewardedinterstitial/RewardedInterstitialAd", typeof(RewardedInterstitialAdInvoker));

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        public override unsafe global::Android.OS.Bundle AdMetadata
        {
            [Register("getAdMetadata", "()Landroid/os/Bundle;", "GetGetAdMetadataHandler")]
            get
            {
                const string __id = "getAdMetadata.()Landroid/os/Bundle;";
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Android.OS.Bundle>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public override unsafe global::Android.Gms.Ads.ResponseInfo ResponseInfo
        {
            [Register("getResponseInfo", "()Lcom/google/android/gms/ads/ResponseInfo;", "GetGetResponseInfoHandler")]
            get
            {
                const string __id = "getResponseInfo.()Lcom/google/android/gms/ads/ResponseInfo;";
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.ResponseInfo>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public override unsafe global::Android.Gms.Ads.Rewarded.IRewardItem RewardItem
        {
            [Register("getRewardItem", "()Lcom/google/android/gms/ads/rewarded/RewardItem;", "GetGetRewardItemHandler")]
            get
            {
                const string __id = "getRewardItem.()Lcom/google/android/gms/ads/rewarded/RewardItem;";
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.IRewardItem>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register("setFullScreenContentCallback", "(Lcom/google/android/gms/ads/FullScreenContentCallback;)V", "GetSetFullScreenContentCallback_Lcom_google_android_gms_ads_FullScreenContentCallback_Handler")]
        public override unsafe void SetFullScreenContentCallback(global::Android.Gms.Ads.FullScreenContentCallback p0)
        {
            const string __id = "setFullScreenContentCallback.(Lcom/google/android/gms/ads/FullScreenContentCallback;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
            GC.KeepAlive(p0);
        }

        [Register("setOnAdMetadataChangedListener", "(Lcom/google/android/gms/ads/rewarded/OnAdMetadataChangedListener;)V", "GetSetOnAdMetadataChangedListener_Lcom_google_android_gms_ads_rewarded_OnAdMetadataChangedListener_Handler")]
        public override unsafe void SetOnAdMetadataChangedListener(global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener p0)
        {
            const string __id = "setOnAdMetadataChangedListener.(Lcom/google/android/gms/ads/rewarded/OnAdMetadataChangedListener;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
            GC.KeepAlive(p0);
        }

        [Register("setOnPaidEventListener", "(Lcom/google/android/gms/ads/OnPaidEventListener;)V", "GetSetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_Handler")]
        public override unsafe void SetOnPaidEventListener(global::Android.Gms.Ads.IOnPaidEventListener p0)
        {
            const string __id = "setOnPaidEventListener.(Lcom/google/android/gms/ads/OnPaidEventListener;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
            GC.KeepAlive(p0);
        }

        [Register("setServerSideVerificationOptions", "(Lcom/google/android/gms/ads/rewarded/ServerSideVerificationOptions;)V", "GetSetServerSideVerificationOptions_Lcom_google_android_gms_ads_rewarded_ServerSideVerificationOptions_Handler")]
        public override unsafe void SetServerSideVerificationOptions(global::Android.Gms.Ads.Rewarded.ServerSideVerificationOptions p0)
        {
            const string __id = "setServerSideVerificationOptions.(Lcom/google/android/gms/ads/rewarded/ServerSideVerificationOptions;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
            GC.KeepAlive(p0);
        }

        [Register("show", "(Landroid/app/Activity;Lcom/google/android/gms/ads/OnUserEarnedRewardListener;)V", "GetShow_Landroid_app_Activity_Lcom_google_android_gms_ads_OnUserEarnedRewardListener_Handler")]
        public override unsafe void Show(global::Android.App.Activity p0, global::Android.Gms.Ads.IOnUserEarnedRewardListener p1)
        {
            const string __id = "show.(Landroid/app/Activity;Lcom/google/android/gms/ads/OnUserEarnedRewardListener;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            __args[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }

    }
}
