/*
 * Lets C# code supply the callback object that a rewarded ad reports to while it is being shown,
 * by subclassing a Java abstract class through JNI. Java calls into managed code through the
 * static n_ methods. The runtime reaches them by the connector names in each Register attribute,
 * which return lazily built cb_ delegates. Each n_ method finds the managed wrapper for the Java
 * object and calls the matching virtual method. The virtual methods call the Java implementation,
 * so an override replaces Java behaviour and a call to base keeps it. OnUserEarnedReward is
 * abstract, and RewardedAdCallbackInvoker implements it for Java objects that have no managed
 * subclass.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Rewarded
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/rewarded/RewardedAdCallback", DoNotGenerateAcw=true)]
	public abstract class RewardedAdCallback : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/field[@name='ERROR_CODE_AD_REUSED']"
		[Register ("ERROR_CODE_AD_REUSED")]
		public const int ErrorCodeAdReused = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/field[@name='ERROR_CODE_APP_NOT_FOREGROUND']"
		[Register ("ERROR_CODE_APP_NOT_FOREGROUND")]
		public const int ErrorCodeAppNotForeground = (int) 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/field[@name='ERROR_CODE_INTERNAL_ERROR']"
		[Register ("ERROR_CODE_INTERNAL_ERROR")]
		public const int ErrorCodeInternalError = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/field[@name='ERROR_CODE_MEDIATION_SHOW_ERROR']"
		[Register ("ERROR_CODE_MEDIATION_SHOW_ERROR")]
		public const int ErrorCodeMediationShowError = (int) 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/field[@name='ERROR_CODE_NOT_READY']"
		[Register ("ERROR_CODE_NOT_READY")]
		public const int ErrorCodeNotReady = (int) 2;

		/// <summary>
		/// Binding table for the Java class, used by the constructor and the virtual methods; the
		/// invoker below keeps a table of its own.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/rewarded/RewardedAdCallback", typeof (RewardedAdCallback));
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

		/// <summary>
		/// Protected, so only subclasses such as the invoker wrap an existing Java reference.
		/// </summary>
		protected RewardedAdCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/constructor[@name='RewardedAdCallback' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe RewardedAdCallback () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Already bound to a Java object, so skip creating one.
			if (Handle != IntPtr.Zero)
				return;

			// Passing this.GetType() lets the runtime create the Java type that matches the
			// managed subclass, not the abstract base, and no constructor arguments are needed.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for n_OnRewardedAdClosed; it stays null until the runtime first asks for
		/// it.
		/// </summary>
		static Delegate cb_onRewardedAdClosed;
		#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute of OnRewardedAdClosed. The runtime reaches it
		/// by that name, not by any call in this file.
		/// </summary>
		static Delegate GetOnRewardedAdClosedHandler ()
		{
			// Built once and then reused. JNINativeWrapper.CreateDelegate wraps the method so that
			// a managed exception is handled at the JNI boundary instead of crossing into Java.
			if (cb_onRewardedAdClosed == null)
				cb_onRewardedAdClosed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRewardedAdClosed);
			return cb_onRewardedAdClosed;
		}

		/// <summary>
		/// Entry point that Java calls. native__this is looked up with DoNotTransfer because the
		/// JNI frame owns that reference.
		/// </summary>
		static void n_OnRewardedAdClosed (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Rewarded.RewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.RewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches virtually, so a managed override runs.
			__this.OnRewardedAdClosed ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/method[@name='onRewardedAdClosed' and count(parameter)=0]"
		[Register ("onRewardedAdClosed", "()V", "GetOnRewardedAdClosedHandler")]
		public virtual unsafe void OnRewardedAdClosed ()
		{
			const string __id = "onRewardedAdClosed.()V";
			try {
				// When this is a managed subclass, InvokeVirtualVoidMethod calls the Java method
				// nonvirtually. A base.OnRewardedAdClosed() call from an override therefore
				// reaches Java instead of looping back here.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onRewardedAdFailedToShow_Lcom_google_android_gms_ads_AdError_;
		#pragma warning disable 0169
		/// <summary>
		/// The two OnRewardedAdFailedToShow overloads share a Java name, so the delegate and
		/// connector names carry the parameter type to keep them apart.
		/// </summary>
		static Delegate GetOnRewardedAdFailedToShow_Lcom_google_android_gms_ads_AdError_Handler ()
		{
			if (cb_onRewardedAdFailedToShow_Lcom_google_android_gms_ads_AdError_ == null)
				cb_onRewardedAdFailedToShow_Lcom_google_android_gms_ads_AdError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnRewardedAdFailedToShow_Lcom_google_android_gms_ads_AdError_);
			return cb_onRewardedAdFailedToShow_Lcom_google_android_gms_ads_AdError_;
		}

		static void n_OnRewardedAdFailedToShow_Lcom_google_android_gms_ads_AdError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Rewarded.RewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.RewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The AdError is borrowed from the JNI frame; a null Java error arrives as null.
			global::Android.Gms.Ads.AdError p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdError> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnRewardedAdFailedToShow (p0);
		}
		#pragma warning restore 0169

		static Delegate cb_onRewardedAdFailedToShow_I;
		#pragma warning disable 0169
		[global::System.Obsolete]
		static Delegate GetOnRewardedAdFailedToShow_IHandler ()
		{
			// Separate cache for the deprecated int overload, built the same way.
			if (cb_onRewardedAdFailedToShow_I == null)
				cb_onRewardedAdFailedToShow_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnRewardedAdFailedToShow_I);
			return cb_onRewardedAdFailedToShow_I;
		}

		[global::System.Obsolete]
		static void n_OnRewardedAdFailedToShow_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Android.Gms.Ads.Rewarded.RewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.RewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int code needs no conversion and goes straight to the int overload.
			__this.OnRewardedAdFailedToShow (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/method[@name='onRewardedAdFailedToShow' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdError']]"
		[Register ("onRewardedAdFailedToShow", "(Lcom/google/android/gms/ads/AdError;)V", "GetOnRewardedAdFailedToShow_Lcom_google_android_gms_ads_AdError_Handler")]
		public virtual unsafe void OnRewardedAdFailedToShow (global::Android.Gms.Ads.AdError p0)
		{
			const string __id = "onRewardedAdFailedToShow.(Lcom/google/android/gms/ads/AdError;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null AdError is passed on as a null Java reference.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/method[@name='onRewardedAdFailedToShow' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::System.Obsolete ("deprecated")]
		[Register ("onRewardedAdFailedToShow", "(I)V", "GetOnRewardedAdFailedToShow_IHandler")]
		public virtual unsafe void OnRewardedAdFailedToShow (int p0)
		{
			// The signature (I)V selects the int overload on the Java side.
			const string __id = "onRewardedAdFailedToShow.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_onRewardedAdOpened;
		#pragma warning disable 0169
		static Delegate GetOnRewardedAdOpenedHandler ()
		{
			if (cb_onRewardedAdOpened == null)
				cb_onRewardedAdOpened = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRewardedAdOpened);
			return cb_onRewardedAdOpened;
		}

		/// <summary>
		/// Same dispatch pattern as n_OnRewardedAdClosed, for the opened notification.
		/// </summary>
		static void n_OnRewardedAdOpened (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Rewarded.RewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.RewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnRewardedAdOpened ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/method[@name='onRewardedAdOpened' and count(parameter)=0]"
		[Register ("onRewardedAdOpened", "()V", "GetOnRewardedAdOpenedHandler")]
		public virtual unsafe void OnRewardedAdOpened ()
		{
			const string __id = "onRewardedAdOpened.()V";
			try {
				// As with the closed callback, calling base from an override reaches the Java
				// implementation.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cache for the connector of the abstract OnUserEarnedReward. Its n_ method dispatches to
		/// whichever override the wrapper has: a managed subclass or RewardedAdCallbackInvoker.
		/// </summary>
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
			global::Android.Gms.Ads.Rewarded.RewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.RewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The reward item is wrapped as the IRewardItem interface and borrows the JNI frame's
			// reference.
			global::Android.Gms.Ads.Rewarded.IRewardItem p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.IRewardItem> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnUserEarnedReward (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/method[@name='onUserEarnedReward' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.rewarded.RewardItem']]"
		[Register ("onUserEarnedReward", "(Lcom/google/android/gms/ads/rewarded/RewardItem;)V", "GetOnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_Handler")]
		public abstract void OnUserEarnedReward (global::Android.Gms.Ads.Rewarded.IRewardItem p0);
	}

	/// <summary>
	/// Concrete class that lets a Java RewardedAdCallback with no managed subclass be wrapped as
	/// this abstract type; it registers under the same Java class name.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/gms/ads/rewarded/RewardedAdCallback", DoNotGenerateAcw=true)]
	internal class RewardedAdCallbackInvoker : RewardedAdCallback {

		public RewardedAdCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Its own table, keyed to the invoker type, so that ThresholdType reports the invoker
		/// rather than the abstract base.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/rewarded/RewardedAdCallback", typeof (RewardedAdCallbackInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdCallback']/method[@name='onUserEarnedReward' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.rewarded.RewardItem']]"
		[Register ("onUserEarnedReward", "(Lcom/google/android/gms/ads/rewarded/RewardItem;)V", "GetOnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_Handler")]
		public override unsafe void OnUserEarnedReward (global::Android.Gms.Ads.Rewarded.IRewardItem p0)
		{
			const string __id = "onUserEarnedReward.(Lcom/google/android/gms/ads/rewarded/RewardItem;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Calls the Java method on the wrapped object through its own dispatch, since the
				// class declares it abstract and there is no base body to call nonvirtually.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the reward item wrapper reachable until the call has returned.
				GC.KeepAlive (p0);
			}
		}

	}
}
