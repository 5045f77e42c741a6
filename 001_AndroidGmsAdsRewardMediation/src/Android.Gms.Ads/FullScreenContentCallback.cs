using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='FullScreenContentCallback']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/FullScreenContentCallback", DoNotGenerateAcw=true)]
	public abstract class FullScreenContentCallback : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/FullScreenContentCallback", typeof (FullScreenContentCallback));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected FullScreenContentCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='FullScreenContentCallback']/constructor[@name='FullScreenContentCallback' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe FullScreenContentCallback () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		static Delegate cb_onAdDismissedFullScreenContent;
#pragma warning disable 0169
		static Delegate GetOnAdDismissedFullScreenContentHandler ()
		{
			if (cb_onAdDismissedFullScreenContent == null)
				cb_onAdDismissedFullScreenContent = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdDismissedFullScreenContent);
			return cb_onAdDismissedFullScreenContent;
		}

		static void n_OnAdDismissedFullScreenContent (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.FullScreenContentCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.FullScreenContentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdDismissedFullScreenContent ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='FullScreenContentCallback']/method[@name='onAdDismissedFullScreenContent' and count(parameter)=0]"
		[Register ("onAdDismissedFullScreenContent", "()V", "GetOnAdDismissedFullScreenContentHandler")]
		public virtual unsafe void OnAdDismissedFullScreenContent ()
		{
			const string __id = "onAdDismissedFullScreenContent.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onAdFailedToShowFullScreenContent_Lcom_google_android_gms_ads_AdError_;
#pragma warning disable 0169
		static Delegate GetOnAdFailedToShowFullScreenContent_Lcom_google_android_gms_ads_AdError_Handler ()
		{
			if (cb_onAdFailedToShowFullScreenContent_Lcom_google_android_gms_ads_AdError_ == null)
				cb_onAdFailedToShowFullScreenContent_Lcom_google_android_gms_ads_AdError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdFailedToShowFullScreenContent_Lcom_google_android_gms_ads_AdError_);
			return cb_onAdFailedToShowFullScreenContent_Lcom_google_android_gms_ads_AdError_;
		}

		static void n_OnAdFailedToShowFullScreenContent_Lcom_google_android_gms_ads_AdError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.FullScreenContentCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.FullScreenContentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.AdError p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdError> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdFailedToShowFullScreenContent (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='FullScreenContentCallback']/method[@name='onAdFailedToShowFullScreenContent' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdError']]"
		[Register ("onAdFailedToShowFullScreenContent", "(Lcom/google/android/gms/ads/AdError;)V", "GetOnAdFailedToShowFullScreenContent_Lcom_google_android_gms_ads_AdError_Handler")]
		public virtual unsafe void OnAdFailedToShowFullScreenContent (global::Android.Gms.Ads.AdError p0)
		{
			const string __id = "onAdFailedToShowFullScreenContent.(Lcom/google/android/gms/ads/AdError;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_onAdShowedFullScreenContent;
#pragma warning disable 0169
		static Delegate GetOnAdShowedFullScreenContentHandler ()
		{
			if (cb_onAdShowedFullScreenContent == null)
				cb_onAdShowedFullScreenContent = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdShowedFullScreenContent);
			return cb_onAdShowedFullScreenContent;
		}

		static void n_OnAdShowedFullScreenContent (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.FullScreenContentCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.FullScreenContentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdShowedFullScreenContent ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='FullScreenContentCallback']/method[@name='onAdShowedFullScreenContent' and count(parameter)=0]"
		[Register ("onAdShowedFullScreenContent", "()V", "GetOnAdShowedFullScreenContentHandler")]
		public virtual unsafe void OnAdShowedFullScreenContent ()
		{
			const string __id = "onAdShowedFullScreenContent.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}
	}
}
