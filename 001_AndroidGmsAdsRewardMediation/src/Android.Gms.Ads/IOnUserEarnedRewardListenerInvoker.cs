using System;
using Android.Runtime;

namespace Android.Gms.Ads {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/OnUserEarnedRewardListener", DoNotGenerateAcw=true)]
	internal class IOnUserEarnedRewardListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.IOnUserEarnedRewardListener {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/OnUserEarnedRewardListener", typeof (IOnUserEarnedRewardListenerInvoker));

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

		public static global::Android.Gms.Ads.IOnUserEarnedRewardListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IOnUserEarnedRewardListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.OnUserEarnedRewardListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnUserEarnedRewardListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_;
#pragma warning disable 0169
		static Delegate GetOnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_Handler ()
		{
			if (cb_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ == null)
				cb_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_);
			return cb_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_;
		}

		static void n_OnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.IOnUserEarnedRewardListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IOnUserEarnedRewardListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Rewarded.IRewardItem p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.IRewardItem> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnUserEarnedReward (p0);
		}
#pragma warning restore 0169

		IntPtr id_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_;
		public unsafe void OnUserEarnedReward (global::Android.Gms.Ads.Rewarded.IRewardItem p0)
		{
			if (id_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ == IntPtr.Zero)
				id_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ = JNIEnv.GetMethodID (class_ref, "onUserEarnedReward", "(Lcom/google/android/gms/ads/rewarded/RewardItem;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_, __args);
		}

	}
}
