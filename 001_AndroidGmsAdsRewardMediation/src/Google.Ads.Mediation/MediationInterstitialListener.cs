/*
 * Lets managed code invoke the five callbacks of a Java object implementing
 * MediationInterstitialListener, and lets Java invoke a managed implementation of the same
 * callbacks. Each callback receives the adapter that raised it, and OnFailedToReceiveAd also
 * receives an AdRequest.ErrorCode. For outbound calls, the constructor validates the handle and
 * keeps a global reference to the object's class. Each method resolves its method ID against that
 * class once, caches the ID per instance, and passes the adapter's existing Handle, or zero for
 * null, so no references need deleting afterwards. For inbound calls, lazily cached static
 * delegates wrap n_ methods, which rewrap the adapter and error code as managed peers without
 * taking ownership and forward them to the interface.
 */
using Android.Runtime;
using System;

namespace Google.Ads.Mediation
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationInterstitialListener']"
	[global::Android.Runtime.Register ("com/google/ads/mediation/MediationInterstitialListener", DoNotGenerateAcw=true)]
	internal class IMediationInterstitialListenerInvoker : global::Java.Lang.Object, global::Google.Ads.Mediation.IMediationInterstitialListener {

		/// <summary>
		/// Static JNI metadata for the listener interface. java_class_ref, which Validate checks
		/// against, and ThresholdType both come from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/ads/mediation/MediationInterstitialListener", typeof (IMediationInterstitialListenerInvoker));

		/// <summary>
		/// Global reference to the concrete class of the wrapped listener. Every GetMethodID lookup
		/// uses it, and ThresholdClass returns it; it is zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Typed shortcut over the base GetObject that returns the peer as
		/// IMediationInterstitialListener, hiding the inherited static method.
		/// </summary>
		public static new global::Google.Ads.Mediation.IMediationInterstitialListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialListener> (handle, transfer);
		}

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		static IntPtr Validate (IntPtr handle)
		{
			// Checked before the base constructor stores the handle. Passing an object that is not
			// a MediationInterstitialListener throws an InvalidCastException that names its real
			// class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle),
						"com.google.ads.mediation.MediationInterstitialListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and the reset keep a second Dispose from deleting the same global
			// reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMediationInterstitialListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class comes back as a local reference. It is promoted to a global reference for
			// later calls, and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for the inbound onDismissScreen path, shared by all listener wrappers.
		/// </summary>
		static Delegate cb_onDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate only on the first request. The cast's delegate type matches the
		/// three IntPtr parameters of n_OnDismissScreen: environment, receiver and adapter.
		/// </summary>
		static Delegate GetOnDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_Handler ()
		{
			if (cb_onDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ == null)
				cb_onDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_);
			return cb_onDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
		}

		/// <summary>
		/// Entry point for Java calls. The receiver and the adapter are both references borrowed
		/// from the caller, hence DoNotTransfer, and the adapter is forwarded to the managed
		/// OnDismissScreen.
		/// </summary>
		static void n_OnDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_adapter)
		{
			global::Google.Ads.Mediation.IMediationInterstitialListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (native_adapter, JniHandleOwnership.DoNotTransfer);
			__this.OnDismissScreen (adapter);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onDismissScreen, looked up once per instance on class_ref.
		/// </summary>
		IntPtr id_onDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
		public unsafe void OnDismissScreen (global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter)
		{
			// The descriptor types the parameter as the Java adapter interface, so any
			// implementation of that interface can be passed.
			if (id_onDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ == IntPtr.Zero)
				id_onDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ = JNIEnv.GetMethodID (class_ref, "onDismissScreen", "(Lcom/google/ads/mediation/MediationInterstitialAdapter;)V");
			// One stack slot holds the adapter. Its own Handle is passed rather than a new
			// reference, so nothing needs freeing after the call, and a null adapter is sent as
			// Java null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onDismissScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_, __args);
		}

		/// <summary>
		/// Delegate cache for the two-argument failure callback.
		/// </summary>
		static Delegate cb_onFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_;
#pragma warning disable 0169
		/// <summary>
		/// The delegate type in the cast matches the four IntPtr parameters of
		/// n_OnFailedToReceiveAd: environment, receiver, adapter and error code.
		/// </summary>
		static Delegate GetOnFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_Handler ()
		{
			if (cb_onFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_ == null)
				cb_onFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_);
			return cb_onFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_;
		}

		static void n_OnFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_ (IntPtr jnienv, IntPtr native__this, IntPtr native_adapter, IntPtr native_errorCode)
		{
			global::Google.Ads.Mediation.IMediationInterstitialListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (native_adapter, JniHandleOwnership.DoNotTransfer);
			// The error code arrives as a Java object reference. It is wrapped as a managed
			// AdRequest.ErrorCode peer and, like the adapter, is only borrowed.
			global::Google.Ads.AdRequest.ErrorCode errorCode = global::Java.Lang.Object.GetObject<global::Google.Ads.AdRequest.ErrorCode> (native_errorCode, JniHandleOwnership.DoNotTransfer);
			__this.OnFailedToReceiveAd (adapter, errorCode);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID for onFailedToReceiveAd, which stays zero until first use.
		/// </summary>
		IntPtr id_onFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_;
		public unsafe void OnFailedToReceiveAd (global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter, global::Google.Ads.AdRequest.ErrorCode errorCode)
		{
			// The $ in AdRequest$ErrorCode is the JVM binary-name form of the nested ErrorCode
			// type, which corresponds to the managed AdRequest.ErrorCode.
			if (id_onFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_ == IntPtr.Zero)
				id_onFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_ = JNIEnv.GetMethodID (class_ref, "onFailedToReceiveAd", "(Lcom/google/ads/mediation/MediationInterstitialAdapter;Lcom/google/ads/AdRequest$ErrorCode;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
			// Both arguments are passed by their existing handles in Java parameter order, adapter
			// first. Either one may be null.
			__args [1] = new JValue (errorCode == null ? IntPtr.Zero : ((global::Java.Lang.Object) errorCode).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onFailedToReceiveAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Lcom_google_ads_AdRequest_ErrorCode_, __args);
		}

		/// <summary>
		/// Cached delegate for the inbound onLeaveApplication callback.
		/// </summary>
		static Delegate cb_onLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
#pragma warning disable 0169
		static Delegate GetOnLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_Handler ()
		{
			if (cb_onLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_ == null)
				cb_onLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_);
			return cb_onLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
		}

		/// <summary>
		/// Unwraps its arguments the same way as the dismiss path, then forwards to
		/// OnLeaveApplication.
		/// </summary>
		static void n_OnLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_adapter)
		{
			global::Google.Ads.Mediation.IMediationInterstitialListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (native_adapter, JniHandleOwnership.DoNotTransfer);
			__this.OnLeaveApplication (adapter);
		}
#pragma warning restore 0169

		IntPtr id_onLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
		public unsafe void OnLeaveApplication (global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter)
		{
			// The lookup is done lazily because class_ref is only known per instance. A wrong name
			// or descriptor would make it fail on first use.
			if (id_onLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_ == IntPtr.Zero)
				id_onLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_ = JNIEnv.GetMethodID (class_ref, "onLeaveApplication", "(Lcom/google/ads/mediation/MediationInterstitialAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onLeaveApplication_Lcom_google_ads_mediation_MediationInterstitialAdapter_, __args);
		}

		/// <summary>
		/// Cached delegate for onPresentScreen, created on demand by the handler below.
		/// </summary>
		static Delegate cb_onPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
#pragma warning disable 0169
		static Delegate GetOnPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_Handler ()
		{
			if (cb_onPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ == null)
				cb_onPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_);
			return cb_onPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
		}

		/// <summary>
		/// Borrows the receiver and adapter references and forwards to the managed OnPresentScreen.
		/// </summary>
		static void n_OnPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_adapter)
		{
			global::Google.Ads.Mediation.IMediationInterstitialListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (native_adapter, JniHandleOwnership.DoNotTransfer);
			__this.OnPresentScreen (adapter);
		}
#pragma warning restore 0169

		IntPtr id_onPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
		public unsafe void OnPresentScreen (global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter)
		{
			if (id_onPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ == IntPtr.Zero)
				id_onPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_ = JNIEnv.GetMethodID (class_ref, "onPresentScreen", "(Lcom/google/ads/mediation/MediationInterstitialAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onPresentScreen_Lcom_google_ads_mediation_MediationInterstitialAdapter_, __args);
		}

		/// <summary>
		/// Cached delegate for the inbound onReceivedAd callback.
		/// </summary>
		static Delegate cb_onReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
#pragma warning disable 0169
		static Delegate GetOnReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_Handler ()
		{
			if (cb_onReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_ == null)
				cb_onReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_);
			return cb_onReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
		}

		/// <summary>
		/// Inbound form of onReceivedAd: it turns the JNI receiver and adapter into managed peers
		/// and calls OnReceivedAd on the managed listener.
		/// </summary>
		static void n_OnReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_adapter)
		{
			global::Google.Ads.Mediation.IMediationInterstitialListener __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (native_adapter, JniHandleOwnership.DoNotTransfer);
			__this.OnReceivedAd (adapter);
		}
#pragma warning restore 0169

		IntPtr id_onReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_;
		public unsafe void OnReceivedAd (global::Google.Ads.Mediation.IMediationInterstitialAdapter adapter)
		{
			// Uses the same one-time lookup as the other callbacks. The cached ID is tied to the
			// class held in class_ref.
			if (id_onReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_ == IntPtr.Zero)
				id_onReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_ = JNIEnv.GetMethodID (class_ref, "onReceivedAd", "(Lcom/google/ads/mediation/MediationInterstitialAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
			// Calls the Java listener synchronously on the current thread. The adapter handle
			// remains owned by its managed wrapper.
			JNIEnv.CallVoidMethod (Handle, id_onReceivedAd_Lcom_google_ads_mediation_MediationInterstitialAdapter_, __args);
		}
	}
}
