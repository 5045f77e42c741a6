using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/AdListener", DoNotGenerateAcw=true)]
	public abstract class AdListener : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/AdListener", typeof (AdListener));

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

		protected AdListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']/constructor[@name='AdListener' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AdListener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		static Delegate cb_onAdClicked;
#pragma warning disable 0169
		static Delegate GetOnAdClickedHandler ()
		{
			if (cb_onAdClicked == null)
				cb_onAdClicked = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdClicked);
			return cb_onAdClicked;
		}

		static void n_OnAdClicked (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.AdListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdClicked ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']/method[@name='onAdClicked' and count(parameter)=0]"
		[Register ("onAdClicked", "()V", "GetOnAdClickedHandler")]
		public virtual unsafe void OnAdClicked ()
		{
			const string __id = "onAdClicked.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onAdClosed;
#pragma warning disable 0169
		static Delegate GetOnAdClosedHandler ()
		{
			if (cb_onAdClosed == null)
				cb_onAdClosed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdClosed);
			return cb_onAdClosed;
		}

		static void n_OnAdClosed (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.AdListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdClosed ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']/method[@name='onAdClosed' and count(parameter)=0]"
		[Register ("onAdClosed", "()V", "GetOnAdClosedHandler")]
		public virtual unsafe void OnAdClosed ()
		{
			const string __id = "onAdClosed.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onAdFailedToLoad_I;
#pragma warning disable 0169
		static Delegate GetOnAdFailedToLoad_IHandler ()
		{
			if (cb_onAdFailedToLoad_I == null)
				cb_onAdFailedToLoad_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnAdFailedToLoad_I);
			return cb_onAdFailedToLoad_I;
		}

		static void n_OnAdFailedToLoad_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Android.Gms.Ads.AdListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdFailedToLoad (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']/method[@name='onAdFailedToLoad' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onAdFailedToLoad", "(I)V", "GetOnAdFailedToLoad_IHandler")]
		public virtual unsafe void OnAdFailedToLoad (int p0)
		{
			const string __id = "onAdFailedToLoad.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_onAdImpression;
#pragma warning disable 0169
		static Delegate GetOnAdImpressionHandler ()
		{
			if (cb_onAdImpression == null)
				cb_onAdImpression = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdImpression);
			return cb_onAdImpression;
		}

		static void n_OnAdImpression (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.AdListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdImpression ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']/method[@name='onAdImpression' and count(parameter)=0]"
		[Register ("onAdImpression", "()V", "GetOnAdImpressionHandler")]
		public virtual unsafe void OnAdImpression ()
		{
			const string __id = "onAdImpression.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onAdLeftApplication;
#pragma warning disable 0169
		static Delegate GetOnAdLeftApplicationHandler ()
		{
			if (cb_onAdLeftApplication == null)
				cb_onAdLeftApplication = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdLeftApplication);
			return cb_onAdLeftApplication;
		}

		static void n_OnAdLeftApplication (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.AdListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdLeftApplication ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']/method[@name='onAdLeftApplication' and count(parameter)=0]"
		[Register ("onAdLeftApplication", "()V", "GetOnAdLeftApplicationHandler")]
		public virtual unsafe void OnAdLeftApplication ()
		{
			const string __id = "onAdLeftApplication.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onAdLoaded;
#pragma warning disable 0169
		static Delegate GetOnAdLoadedHandler ()
		{
			if (cb_onAdLoaded == null)
				cb_onAdLoaded = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdLoaded);
			return cb_onAdLoaded;
		}

		static void n_OnAdLoaded (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.AdListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdLoaded ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']/method[@name='onAdLoaded' and count(parameter)=0]"
		[Register ("onAdLoaded", "()V", "GetOnAdLoadedHandler")]
		public virtual unsafe void OnAdLoaded ()
		{
			const string __id = "onAdLoaded.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onAdOpened;
#pragma warning disable 0169
		static Delegate GetOnAdOpenedHandler ()
		{
			if (cb_onAdOpened == null)
				cb_onAdOpened = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdOpened);
			return cb_onAdOpened;
		}

		static void n_OnAdOpened (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.AdListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdOpened ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='AdListener']/method[@name='onAdOpened' and count(parameter)=0]"
		[Register ("onAdOpened", "()V", "GetOnAdOpenedHandler")]
		public virtual unsafe void OnAdOpened ()
		{
			const string __id = "onAdOpened.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}
	}
}
