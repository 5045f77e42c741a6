/*
 * Wraps a Java object that implements the MediationRewardedAdCallback interface so that managed
 * code can call its methods, and supplies the static entry points through which Java calls land in
 * a managed implementation of the same interface. Outgoing calls go from a public method to a JNI
 * method ID, which is looked up once against this instance's class reference and then reused.
 * Incoming calls go from a cached delegate to an n_ method, which resolves the managed peer and
 * forwards the call. The constructor must run Validate and then take a global class reference
 * before any public method can resolve its method ID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation
{
	/// <summary>
	/// Ties this type to the Java interface name; DoNotGenerateAcw=true means no Android callable
	/// wrapper is produced for this invoker.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/MediationRewardedAdCallback", DoNotGenerateAcw=true)]
	internal class IMediationRewardedAdCallbackInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback {
		/// <summary>
		/// Global reference to the runtime class of the wrapped Java instance; it is set in the
		/// constructor and released in Dispose, and every GetMethodID call below resolves against
		/// it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The cb_ delegates are static, so one marshalling delegate per Java method is shared by
		/// every instance and built only on first request.
		/// </summary>
		static Delegate cb_onAdFailedToShow_Lcom_google_android_gms_ads_AdError_;
		/// <summary>
		/// The id_ fields are per instance and stay IntPtr.Zero until the matching public method
		/// first runs, after which the cached method ID is reused.
		/// </summary>
		IntPtr id_onAdFailedToShow_Lcom_google_android_gms_ads_AdError_;
		static Delegate cb_onAdFailedToShow_Ljava_lang_String_;
		IntPtr id_onAdFailedToShow_Ljava_lang_String_;
		static Delegate cb_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_;
		IntPtr id_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_;
		static Delegate cb_onVideoComplete;
		IntPtr id_onVideoComplete;
		static Delegate cb_onVideoStart;
		IntPtr id_onVideoStart;
		static Delegate cb_onAdClosed;
		IntPtr id_onAdClosed;
		static Delegate cb_onAdOpened;
		IntPtr id_onAdOpened;
		static Delegate cb_reportAdClicked;
		IntPtr id_reportAdClicked;
		static Delegate cb_reportAdImpression;
		IntPtr id_reportAdImpression;

		/// <summary>
		/// Handle of the Java interface class held by _members; Validate checks incoming objects
		/// against it.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete class of the wrapped object, not the interface class, so base-class
		/// lookups see the actual runtime type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed peer for a raw handle; transfer decides whether the caller's
		/// reference is taken over or left alone.
		/// </summary>
		public static global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback GetObject (IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor sees the handle, so an object that does not implement
		/// the interface fails with InvalidCastException naming its real Java class, and no wrapper
		/// is created for it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.mediation.MediationRewardedAdCallback"));
			return handle;
		}

		/// <summary>
		/// Frees the global class reference once and zeroes it, so a second Dispose does not delete
		/// it again; the base dispose then releases the instance handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The handle is checked by Validate, then stored by the base constructor under the given
		/// ownership.
		/// </summary>
		public IMediationRewardedAdCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is only valid during this native frame,
			// so it is promoted to a global reference for later method-ID lookups and the local
			// one is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Lazily builds the marshalling delegate for the AdError overload; the PPL_V shape means
		/// environment, this and one object argument, returning void.
		/// </summary>
		static Delegate GetOnAdFailedToShow_Lcom_google_android_gms_ads_AdError_Handler ()
		{
			if (cb_onAdFailedToShow_Lcom_google_android_gms_ads_AdError_ == null)
				cb_onAdFailedToShow_Lcom_google_android_gms_ads_AdError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdFailedToShow_Lcom_google_android_gms_ads_AdError_);
			return cb_onAdFailedToShow_Lcom_google_android_gms_ads_AdError_;
		}

		/// <summary>
		/// Java-to-managed path: both handles are borrowed with DoNotTransfer because the JNI
		/// caller still owns them, and the call is then dispatched to whatever managed object
		/// implements the interface.
		/// </summary>
		static void n_OnAdFailedToShow_Lcom_google_android_gms_ads_AdError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.AdError p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdError> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdFailedToShow (p0);
		}

		public unsafe void OnAdFailedToShow (global::Android.Gms.Ads.AdError p0)
		{
			// The method ID is resolved once per instance with the exact JNI signature; this
			// overload differs from the string overload only by its descriptor.
			if (id_onAdFailedToShow_Lcom_google_android_gms_ads_AdError_ == IntPtr.Zero)
				id_onAdFailedToShow_Lcom_google_android_gms_ads_AdError_ = JNIEnv.GetMethodID (class_ref, "onAdFailedToShow", "(Lcom/google/android/gms/ads/AdError;)V");
			JValue* __args = stackalloc JValue [1];
			// A null AdError is sent as IntPtr.Zero, which Java receives as null.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAdFailedToShow_Lcom_google_android_gms_ads_AdError_, __args);
		}

		/// <summary>
		/// Handler for the overload that takes a String message instead of an AdError; it is marked
		/// Obsolete, as is its n_ method.
		/// </summary>
		[global::System.Obsolete]
		static Delegate GetOnAdFailedToShow_Ljava_lang_String_Handler ()
		{
			if (cb_onAdFailedToShow_Ljava_lang_String_ == null)
				cb_onAdFailedToShow_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdFailedToShow_Ljava_lang_String_);
			return cb_onAdFailedToShow_Ljava_lang_String_;
		}

		[global::System.Obsolete]
		static void n_OnAdFailedToShow_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a managed string without taking ownership of the JNI
			// reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdFailedToShow (p0);
		}

		public unsafe void OnAdFailedToShow (string p0)
		{
			if (id_onAdFailedToShow_Ljava_lang_String_ == IntPtr.Zero)
				id_onAdFailedToShow_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onAdFailedToShow", "(Ljava/lang/String;)V");
			// NewString creates a new local reference, which this method owns and must delete
			// after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAdFailedToShow_Ljava_lang_String_, __args);
			// Deleting right after CallVoidMethod returns keeps repeated calls from filling the
			// JNI local reference table.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate GetOnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_Handler ()
		{
			if (cb_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ == null)
				cb_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_);
			return cb_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_;
		}

		static void n_OnUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The reward argument is resolved as the IRewardItem interface, so any Java object
			// implementing RewardItem can be wrapped.
			global::Android.Gms.Ads.Rewarded.IRewardItem p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.IRewardItem> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnUserEarnedReward (p0);
		}

		public unsafe void OnUserEarnedReward (global::Android.Gms.Ads.Rewarded.IRewardItem p0)
		{
			// Descriptor "(Lcom/google/android/gms/ads/rewarded/RewardItem;)V" means one
			// RewardItem parameter and a void return.
			if (id_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ == IntPtr.Zero)
				id_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_ = JNIEnv.GetMethodID (class_ref, "onUserEarnedReward", "(Lcom/google/android/gms/ads/rewarded/RewardItem;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onUserEarnedReward_Lcom_google_android_gms_ads_rewarded_RewardItem_, __args);
		}

		/// <summary>
		/// The no-argument callbacks use the PP_V shape, which carries only the environment and the
		/// this handle.
		/// </summary>
		static Delegate GetOnVideoCompleteHandler ()
		{
			if (cb_onVideoComplete == null)
				cb_onVideoComplete = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnVideoComplete);
			return cb_onVideoComplete;
		}

		static void n_OnVideoComplete (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnVideoComplete ();
		}

		public void OnVideoComplete ()
		{
			if (id_onVideoComplete == IntPtr.Zero)
				id_onVideoComplete = JNIEnv.GetMethodID (class_ref, "onVideoComplete", "()V");
			// With no arguments, the JValue array is skipped and the cached ID is invoked directly
			// on the wrapped instance.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onVideoComplete);
		}

		static Delegate GetOnVideoStartHandler ()
		{
			if (cb_onVideoStart == null)
				cb_onVideoStart = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnVideoStart);
			return cb_onVideoStart;
		}

		static void n_OnVideoStart (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnVideoStart ();
		}

		public void OnVideoStart ()
		{
			if (id_onVideoStart == IntPtr.Zero)
				id_onVideoStart = JNIEnv.GetMethodID (class_ref, "onVideoStart", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onVideoStart);
		}

		static Delegate GetOnAdClosedHandler ()
		{
			if (cb_onAdClosed == null)
				cb_onAdClosed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdClosed);
			return cb_onAdClosed;
		}

		static void n_OnAdClosed (IntPtr jnienv, IntPtr native__this)
		{
			// The explicit cast routes the call through IMediationAdCallback, the interface that
			// declares OnAdClosed, as in the other ad-lifecycle handlers below.
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Android.Gms.Ads.Mediation.IMediationAdCallback) __this).OnAdClosed ();
		}

		/// <summary>
		/// OnAdClosed, OnAdOpened, ReportAdClicked and ReportAdImpression follow the same pattern:
		/// a lazy method-ID lookup, then a void call with no arguments.
		/// </summary>
		public void OnAdClosed ()
		{
			if (id_onAdClosed == IntPtr.Zero)
				id_onAdClosed = JNIEnv.GetMethodID (class_ref, "onAdClosed", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAdClosed);
		}

		static Delegate GetOnAdOpenedHandler ()
		{
			if (cb_onAdOpened == null)
				cb_onAdOpened = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdOpened);
			return cb_onAdOpened;
		}

		static void n_OnAdOpened (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Android.Gms.Ads.Mediation.IMediationAdCallback) __this).OnAdOpened ();
		}

		public void OnAdOpened ()
		{
			if (id_onAdOpened == IntPtr.Zero)
				id_onAdOpened = JNIEnv.GetMethodID (class_ref, "onAdOpened", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAdOpened);
		}

		static Delegate GetReportAdClickedHandler ()
		{
			if (cb_reportAdClicked == null)
				cb_reportAdClicked = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ReportAdClicked);
			return cb_reportAdClicked;
		}

		static void n_ReportAdClicked (IntPtr jnienv, IntPtr native__this)
		{
			// Borrowing the this handle with DoNotTransfer leaves its lifetime with the Java
			// caller; the peer lookup does not release it.
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Android.Gms.Ads.Mediation.IMediationAdCallback) __this).ReportAdClicked ();
		}

		public void ReportAdClicked ()
		{
			if (id_reportAdClicked == IntPtr.Zero)
				id_reportAdClicked = JNIEnv.GetMethodID (class_ref, "reportAdClicked", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_reportAdClicked);
		}

		static Delegate GetReportAdImpressionHandler ()
		{
			if (cb_reportAdImpression == null)
				cb_reportAdImpression = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ReportAdImpression);
			return cb_reportAdImpression;
		}

		static void n_ReportAdImpression (IntPtr jnienv, IntPtr native__this)
		{
			// Impression reports reach the managed implementation through the base interface, just
			// like click reports.
			global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationRewardedAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Android.Gms.Ads.Mediation.IMediationAdCallback) __this).ReportAdImpression ();
		}

		public void ReportAdImpression ()
		{
			// The descriptor "()V" matches a Java method with no parameters that returns void.
			if (id_reportAdImpression == IntPtr.Zero)
				id_reportAdImpression = JNIEnv.GetMethodID (class_ref, "reportAdImpression", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_reportAdImpression);
		}

		/// <summary>
		/// Holds the JNI class for the interface and the managed peer type; java_class_ref,
		/// JniPeerMembers and ThresholdType all read from this single static instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/mediation/MediationRewardedAdCallback", typeof (IMediationRewardedAdCallbackInvoker));
	}

}
