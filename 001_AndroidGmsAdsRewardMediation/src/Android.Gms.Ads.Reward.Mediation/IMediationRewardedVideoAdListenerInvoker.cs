/*
 * Wraps an existing Java object that implements the MediationRewardedVideoAdListener interface so
 * managed code can call its twelve void methods, and also supplies static entry points for calls
 * going the other way. The constructor checks the handle against the interface and then keeps a
 * global reference to the object's concrete Java class. Each outgoing call resolves its JNI method
 * ID against that class once and caches it in an instance field. It then packs its arguments into
 * a stack-allocated JValue array and calls CallVoidMethod on the wrapped handle. Each incoming
 * path pairs a lazily cached static delegate with a static n_ method that turns raw JNI handles
 * into managed objects and calls the matching interface member.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Reward.Mediation {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.reward.mediation']/interface[@name='MediationRewardedVideoAdListener']"
	[Register ("com/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListener", DoNotGenerateAcw=true)]
	internal class IMediationRewardedVideoAdListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener {
		/// <summary>
		/// Peer metadata keyed by the Java interface name, not by the wrapped object's concrete
		/// class. It is static, so every instance shares it, and both java_class_ref and the
		/// JniPeerMembers override read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListener", typeof(IMediationRewardedVideoAdListenerInvoker));

		/// <summary>
		/// Handle of the interface class itself. Only Validate uses it, for the instance-of test.
		/// The method lookups further down use the per-instance class_ref instead.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the Java.Lang.Object base the shared member table for the interface.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the concrete runtime class captured in the constructor. This reads as
		/// IntPtr.Zero once Dispose has cleared class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed type recorded in _members, which was built with
		/// typeof(IMediationRewardedVideoAdListenerInvoker).
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global JNI reference to the wrapped object's concrete Java class, owned by this
		/// instance. The constructor creates it, Dispose deletes it, and every GetMethodID lookup
		/// below reads it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed object for a raw handle, typed as the listener interface. The
		/// transfer argument says whether the handle's reference is handed over or stays with the
		/// caller. The new modifier hides the base GetObject, so callers get the interface type
		/// without a cast.
		/// </summary>
		public static new IMediationRewardedVideoAdListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument list, so a handle of the wrong type is
		/// rejected before the base class takes ownership of it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// The message pairs the handle's actual Java class name with the expected interface
			// name, so a mismatched object shows its real class in the exception.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdListener"));
			// The handle comes back unchanged: Validate only checks it and neither converts it nor
			// adds a reference.
			return handle;
		}

		/// <summary>
		/// Drops this instance's class reference before the base class releases the object handle
		/// itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero test makes a second Dispose harmless, because the first one clears the
			// field right after deleting the reference.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// The field is cleared even when it was already zero, so ThresholdClass and later
			// lookups never see a deleted reference.
			this.class_ref = IntPtr.Zero;
			// Base disposal runs last, after this class has released what it owns.
			base.Dispose (disposing);
		}

		/// <summary>
		/// The order matters here. Validate checks the handle first, then the base stores it
		/// according to transfer, and only after that can the body read Handle to find the class.
		/// </summary>
		public IMediationRewardedVideoAdListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a JNI local reference, which stays valid only within the
			// current native frame.
			var type = JNIEnv.GetObjectClass (Handle);
			// The class is promoted to a global reference so it stays usable across calls and
			// threads for the life of this instance.
			class_ref = JNIEnv.NewGlobalRef (type);
			// The local reference is freed at once because the global one now holds the class.
			// Otherwise each construction would leave one local reference in use.
			JNIEnv.DeleteLocalRef (type);
		}

		/// <summary>
		/// Cache for the native-callable delegate that carries Java onAdClicked calls into managed
		/// code. It is static, so one delegate serves every instance.
		/// </summary>
		static Delegate cb_onAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on the first request and returns the same object afterwards. The
		/// cast to _JniMarshal_PPL_V matches the three IntPtr parameters and void return of the n_
		/// method it wraps.
		/// </summary>
		static Delegate GetOnAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler ()
		{
			if (cb_onAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == null)
				cb_onAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_);
			return cb_onAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		}

		/// <summary>
		/// Entry point for a call arriving from Java. jnienv is the calling thread's JNI
		/// environment, native__this is the Java listener object and native_p0 is the adapter
		/// argument.
		/// </summary>
		static void n_OnAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Finds or creates the managed object for the Java receiver. DoNotTransfer leaves the
			// reference with the JNI frame, so it is not deleted here.
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The adapter handle is wrapped as the managed adapter interface, again without taking
			// ownership of the reference.
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Dispatches through the interface to whatever managed object GetObject returned for
			// the receiver.
			__this.OnAdClicked (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the onAdClicked method ID. IntPtr.Zero means the ID has not been
		/// looked up yet.
		/// </summary>
		IntPtr id_onAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		/// <summary>
		/// Forwards the call to the wrapped Java object. The first call resolves onAdClicked
		/// against class_ref using the signature for one MediationRewardedVideoAdAdapter argument
		/// and a void return, and later calls reuse the cached ID.
		/// </summary>
		public unsafe void OnAdClicked (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0)
		{
			if (id_onAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == IntPtr.Zero)
				id_onAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNIEnv.GetMethodID (class_ref, "onAdClicked", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V");
			// One JValue per Java parameter, allocated on the stack, so nothing needs freeing
			// after the call.
			JValue* __args = stackalloc JValue [1];
			// A null adapter is sent as a JNI null reference. Otherwise the adapter must be a
			// Java.Lang.Object to supply a Handle, and the cast throws InvalidCastException if it
			// is not.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Calls through Handle, so Java virtual dispatch runs the override in the object's
			// concrete class.
			JNIEnv.CallVoidMethod  (Handle, id_onAdClicked_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming onAdClosed calls, filled on first use by the getter
		/// below.
		/// </summary>
		static Delegate cb_onAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
#pragma warning disable 0169
		static Delegate GetOnAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler ()
		{
			if (cb_onAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == null)
				cb_onAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_);
			return cb_onAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		}

		/// <summary>
		/// Receives Java's onAdClosed. Both handles are borrowed, so neither managed wrapper takes
		/// a reference from the frame.
		/// </summary>
		static void n_OnAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdClosed (p0);
		}
#pragma warning restore 0169

		IntPtr id_onAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		/// <summary>
		/// Sends onAdClosed with the same one-adapter signature. The name and signature strings
		/// must match the Java interface exactly, or the method lookup fails.
		/// </summary>
		public unsafe void OnAdClosed (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0)
		{
			if (id_onAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == IntPtr.Zero)
				id_onAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNIEnv.GetMethodID (class_ref, "onAdClosed", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onAdClosed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_, __args);
		}

		/// <summary>
		/// Delegate cache for onAdFailedToLoad, whose Java form carries an int after the adapter.
		/// </summary>
		static Delegate cb_onAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I;
#pragma warning disable 0169
		static Delegate GetOnAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_IHandler ()
		{
			// The cast to _JniMarshal_PPLI_V matches the extra int parameter of this n_ method,
			// unlike the three-handle shape used for the one-argument callbacks.
			if (cb_onAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I == null)
				cb_onAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I);
			return cb_onAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I;
		}

		/// <summary>
		/// p1 arrives as a plain int and is passed on without conversion, while native_p0 still
		/// needs wrapping.
		/// </summary>
		static void n_OnAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdFailedToLoad (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I;
		/// <summary>
		/// The signature "(L...MediationRewardedVideoAdAdapter;I)V" declares one object, one int
		/// and a void return, and the argument array below follows that order.
		/// </summary>
		public unsafe void OnAdFailedToLoad (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, int p1)
		{
			if (id_onAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I == IntPtr.Zero)
				id_onAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I = JNIEnv.GetMethodID (class_ref, "onAdFailedToLoad", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;I)V");
			// Two slots, one per Java parameter. The array length must equal the signature's
			// parameter count.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// For example, OnAdFailedToLoad(adapter, 3) puts the adapter handle in slot 0 and 3 in
			// slot 1, so Java receives onAdFailedToLoad(adapter, 3).
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_onAdFailedToLoad_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming onAdLeftApplication calls.
		/// </summary>
		static Delegate cb_onAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
#pragma warning disable 0169
		static Delegate GetOnAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler ()
		{
			if (cb_onAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == null)
				cb_onAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_);
			return cb_onAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		}

		/// <summary>
		/// Receives Java's onAdLeftApplication and forwards the wrapped adapter to the managed
		/// listener.
		/// </summary>
		static void n_OnAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdLeftApplication (p0);
		}
#pragma warning restore 0169

		IntPtr id_onAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		/// <summary>
		/// Sends onAdLeftApplication with a cached method ID and a one-slot argument array.
		/// </summary>
		public unsafe void OnAdLeftApplication (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0)
		{
			if (id_onAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == IntPtr.Zero)
				id_onAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNIEnv.GetMethodID (class_ref, "onAdLeftApplication", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			// Passing null for p0 sends IntPtr.Zero, so the Java method receives null and the call
			// is not refused here.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onAdLeftApplication_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming onAdLoaded calls.
		/// </summary>
		static Delegate cb_onAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
#pragma warning disable 0169
		static Delegate GetOnAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler ()
		{
			if (cb_onAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == null)
				cb_onAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_);
			return cb_onAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		}

		/// <summary>
		/// Receives Java's onAdLoaded and forwards the wrapped adapter to the managed listener.
		/// </summary>
		static void n_OnAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdLoaded (p0);
		}
#pragma warning restore 0169

		IntPtr id_onAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		/// <summary>
		/// Sends onAdLoaded to the wrapped Java object.
		/// </summary>
		public unsafe void OnAdLoaded (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0)
		{
			// This lookup reads class_ref, so it needs a constructed instance that has not been
			// disposed.
			if (id_onAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == IntPtr.Zero)
				id_onAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNIEnv.GetMethodID (class_ref, "onAdLoaded", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onAdLoaded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming onAdOpened calls.
		/// </summary>
		static Delegate cb_onAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
#pragma warning disable 0169
		static Delegate GetOnAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler ()
		{
			if (cb_onAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == null)
				cb_onAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_);
			return cb_onAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		}

		/// <summary>
		/// Receives Java's onAdOpened and forwards the wrapped adapter to the managed listener.
		/// </summary>
		static void n_OnAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdOpened (p0);
		}
#pragma warning restore 0169

		IntPtr id_onAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		/// <summary>
		/// Sends onAdOpened with the one-adapter signature and a cached method ID.
		/// </summary>
		public unsafe void OnAdOpened (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0)
		{
			if (id_onAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == IntPtr.Zero)
				id_onAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNIEnv.GetMethodID (class_ref, "onAdOpened", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onAdOpened_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_, __args);
		}

		/// <summary>
		/// Delegate cache for onInitializationFailed, which like onAdFailedToLoad carries an int
		/// after the adapter.
		/// </summary>
		static Delegate cb_onInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I;
#pragma warning disable 0169
		static Delegate GetOnInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_IHandler ()
		{
			if (cb_onInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I == null)
				cb_onInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I);
			return cb_onInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I;
		}

		/// <summary>
		/// p1 carries the Java int unchanged into the managed OnInitializationFailed call.
		/// </summary>
		static void n_OnInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnInitializationFailed (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I;
		/// <summary>
		/// Uses the same two-slot layout as OnAdFailedToLoad, with the adapter in slot 0 and the
		/// int in slot 1.
		/// </summary>
		public unsafe void OnInitializationFailed (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, int p1)
		{
			if (id_onInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I == IntPtr.Zero)
				id_onInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I = JNIEnv.GetMethodID (class_ref, "onInitializationFailed", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// For example, OnInitializationFailed(null, 0) sends a null object in slot 0 and 0 in
			// slot 1.
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_onInitializationFailed_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_I, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming onInitializationSucceeded calls.
		/// </summary>
		static Delegate cb_onInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
#pragma warning disable 0169
		static Delegate GetOnInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler ()
		{
			if (cb_onInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == null)
				cb_onInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_);
			return cb_onInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		}

		/// <summary>
		/// Receives Java's onInitializationSucceeded and forwards the wrapped adapter to the
		/// managed listener.
		/// </summary>
		static void n_OnInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnInitializationSucceeded (p0);
		}
#pragma warning restore 0169

		IntPtr id_onInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		/// <summary>
		/// Sends onInitializationSucceeded to the wrapped Java object with a cached method ID.
		/// </summary>
		public unsafe void OnInitializationSucceeded (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0)
		{
			if (id_onInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == IntPtr.Zero)
				id_onInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNIEnv.GetMethodID (class_ref, "onInitializationSucceeded", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onInitializationSucceeded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_, __args);
		}

		/// <summary>
		/// Delegate cache for onRewarded, the only callback here that takes two object arguments.
		/// </summary>
		static Delegate cb_onRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_;
#pragma warning disable 0169
		static Delegate GetOnRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_Handler ()
		{
			// The cast to _JniMarshal_PPLL_V matches the two handle parameters that follow jnienv
			// and native__this.
			if (cb_onRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_ == null)
				cb_onRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_);
			return cb_onRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_;
		}

		/// <summary>
		/// Both object arguments are borrowed handles. native_p1 is wrapped as IRewardItem rather
		/// than as an adapter.
		/// </summary>
		static void n_OnRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.IRewardItem> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnRewarded (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_;
		/// <summary>
		/// The signature lists two object types, the adapter first and then RewardItem, with a void
		/// return.
		/// </summary>
		public unsafe void OnRewarded (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0, global::Android.Gms.Ads.Reward.IRewardItem p1)
		{
			if (id_onRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_ == IntPtr.Zero)
				id_onRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_ = JNIEnv.GetMethodID (class_ref, "onRewarded", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;Lcom/google/android/gms/ads/reward/RewardItem;)V");
			// Two slots, both holding object handles.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Each argument is null-checked on its own, so either one may be null while the other
			// is passed. A non-null reward item must also be a Java.Lang.Object for the cast to
			// succeed.
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onRewarded_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Lcom_google_android_gms_ads_reward_RewardItem_, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming onVideoCompleted calls.
		/// </summary>
		static Delegate cb_onVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
#pragma warning disable 0169
		static Delegate GetOnVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler ()
		{
			if (cb_onVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == null)
				cb_onVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_);
			return cb_onVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		}

		/// <summary>
		/// Receives Java's onVideoCompleted and forwards the wrapped adapter to the managed
		/// listener.
		/// </summary>
		static void n_OnVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnVideoCompleted (p0);
		}
#pragma warning restore 0169

		IntPtr id_onVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		/// <summary>
		/// Sends onVideoCompleted with the one-adapter signature.
		/// </summary>
		public unsafe void OnVideoCompleted (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0)
		{
			if (id_onVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == IntPtr.Zero)
				id_onVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNIEnv.GetMethodID (class_ref, "onVideoCompleted", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onVideoCompleted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming onVideoStarted calls.
		/// </summary>
		static Delegate cb_onVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
#pragma warning disable 0169
		static Delegate GetOnVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_Handler ()
		{
			if (cb_onVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == null)
				cb_onVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_);
			return cb_onVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		}

		/// <summary>
		/// Receives Java's onVideoStarted and forwards the wrapped adapter to the managed listener.
		/// </summary>
		static void n_OnVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnVideoStarted (p0);
		}
#pragma warning restore 0169

		IntPtr id_onVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_;
		/// <summary>
		/// Sends onVideoStarted with the one-adapter signature and a cached method ID.
		/// </summary>
		public unsafe void OnVideoStarted (global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter p0)
		{
			if (id_onVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ == IntPtr.Zero)
				id_onVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_ = JNIEnv.GetMethodID (class_ref, "onVideoStarted", "(Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onVideoStarted_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdAdapter_, __args);
		}

		/// <summary>
		/// Delegate cache for the Java method zzb, the one callback here whose argument is an
		/// android.os.Bundle rather than an adapter.
		/// </summary>
		static Delegate cb_zzb_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetZzb_Landroid_os_Bundle_Handler ()
		{
			if (cb_zzb_Landroid_os_Bundle_ == null)
				cb_zzb_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Zzb_Landroid_os_Bundle_);
			return cb_zzb_Landroid_os_Bundle_;
		}

		/// <summary>
		/// The Bundle handle is wrapped as Android.OS.Bundle, a concrete class rather than an
		/// interface, still without taking ownership.
		/// </summary>
		static void n_Zzb_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Zzb (p0);
		}
#pragma warning restore 0169

		IntPtr id_zzb_Landroid_os_Bundle_;
		/// <summary>
		/// Forwards to the Java method zzb with signature (Landroid/os/Bundle;)V. The name is used
		/// exactly as it appears in the Java interface.
		/// </summary>
		public unsafe void Zzb (global::Android.OS.Bundle p0)
		{
			if (id_zzb_Landroid_os_Bundle_ == IntPtr.Zero)
				id_zzb_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "zzb", "(Landroid/os/Bundle;)V");
			JValue* __args = stackalloc JValue [1];
			// Bundle derives from Java.Lang.Object, so this cast succeeds for any non-null p0, and
			// a null Bundle is sent as IntPtr.Zero.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_zzb_Landroid_os_Bundle_, __args);
		}

	}
}
