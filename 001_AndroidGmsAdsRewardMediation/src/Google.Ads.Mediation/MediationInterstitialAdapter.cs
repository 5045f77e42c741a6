/*
 * Bridges managed code and a Java object that implements the MediationInterstitialAdapter
 * interface, over JNI and in both directions. For outbound calls, the constructor first validates
 * the handle and then keeps a global reference to the object's own class in class_ref. Each
 * wrapper method looks up its Java method ID on that class once, caches it in a per-instance field
 * and invokes it on Handle. For inbound calls, each Get...Handler method lazily builds and caches
 * a static delegate around a matching n_ method, which turns the raw JNI arguments back into
 * managed peers and forwards them to the managed interface member. Dispose releases and zeroes the
 * class reference before the base disposes the object handle.
 */
using Android.App;
using Android.Runtime;
using System;

namespace Google.Ads.Mediation
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.ads.mediation']/interface[@name='MediationInterstitialAdapter']"
	[global::Android.Runtime.Register ("com/google/ads/mediation/MediationInterstitialAdapter", DoNotGenerateAcw=true)]
	internal class IMediationInterstitialAdapterInvoker : global::Java.Lang.Object, global::Google.Ads.Mediation.IMediationInterstitialAdapter {

		/// <summary>
		/// Shared JNI metadata for the Java interface type itself. java_class_ref, JniPeerMembers
		/// and ThresholdType all read this one static instance, so it describes the interface, not
		/// the implementing class held in class_ref.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/ads/mediation/MediationInterstitialAdapter", typeof (IMediationInterstitialAdapterInvoker));

		/// <summary>
		/// Global reference to the wrapped object's runtime class, set in the constructor and
		/// released in Dispose. Method IDs are resolved against this concrete class rather than
		/// against the interface.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject so that callers get the result typed as the interface. The base
		/// call reuses or creates a managed peer for the handle, and transfer decides who owns the
		/// reference.
		/// </summary>
		public static new global::Google.Ads.Mediation.IMediationInterstitialAdapter GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (handle, transfer);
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

		/// <summary>
		/// Runs in the constructor initializer, before the base constructor takes the handle. An
		/// object whose class does not implement the Java interface therefore fails with an
		/// InvalidCastException naming its actual class, and no peer is set up.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle),
						"com.google.ads.mediation.MediationInterstitialAdapter"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference at most once, because zeroing class_ref makes a
		/// repeated Dispose skip DeleteGlobalRef. Only then does the base disposal handle the
		/// object itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMediationInterstitialAdapterInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference, which is only valid in the current JNI
			// frame. Promoting it to a global reference keeps class_ref usable for later calls.
			// The local reference is deleted right away so it does not occupy a slot in the local
			// reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static cache for the delegate that wraps n_RequestInterstitialAd. It is filled on the
		/// first call to its handler and shared by every instance.
		/// </summary>
		static Delegate cb_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate only while the cache is null, so repeated calls return the same
		/// object. The cast's delegate type matches the seven IntPtr parameters and void result of
		/// n_RequestInterstitialAd.
		/// </summary>
		static Delegate GetRequestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_Handler ()
		{
			if (cb_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_ == null)
				cb_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_V) n_RequestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_);
			return cb_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_;
		}

		/// <summary>
		/// Called from Java with references owned by the caller's frame, so every argument is
		/// wrapped with DoNotTransfer and none is deleted here. The MediationServerParameters and
		/// NetworkExtras arguments named in the Java signature arrive as plain Java.Lang.Object
		/// because the managed interface declares p2 and p4 with that type.
		/// </summary>
		static void n_RequestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::Google.Ads.Mediation.IMediationInterstitialAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Google.Ads.Mediation.IMediationInterstitialListener p0 = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p1 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p2 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Google.Ads.Mediation.MediationAdRequest p3 = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.MediationAdRequest> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p4 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p4, JniHandleOwnership.DoNotTransfer);
			__this.RequestInterstitialAd (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the Java method ID, which stays zero until the first
		/// RequestInterstitialAd call. It is an instance field because it is looked up on this
		/// instance's class_ref.
		/// </summary>
		IntPtr id_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_;
		public unsafe void RequestInterstitialAd (global::Google.Ads.Mediation.IMediationInterstitialListener p0, global::Android.App.Activity p1, global::Java.Lang.Object p2, global::Google.Ads.Mediation.MediationAdRequest p3, global::Java.Lang.Object p4)
		{
			// The descriptor must match the Java declaration exactly, with the five parameter
			// types in order and V for the void return, or GetMethodID cannot find the method.
			if (id_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_ == IntPtr.Zero)
				id_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_ = JNIEnv.GetMethodID (class_ref, "requestInterstitialAd", "(Lcom/google/ads/mediation/MediationInterstitialListener;Landroid/app/Activity;Lcom/google/ads/mediation/MediationServerParameters;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/NetworkExtras;)V");
			// p0, p1 and p3 pass their existing Handle. The Object-typed p2 and p4 instead get new
			// local references from ToLocalJniHandle, and these are the two references deleted
			// after the call.
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.ToLocalJniHandle (p2);
			IntPtr native_p4 = global::Android.Runtime.JNIEnv.ToLocalJniHandle (p4);
			// Five JValue slots on the stack, filled in the Java parameter order. A null managed
			// argument becomes IntPtr.Zero, which Java receives as null.
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (native_p2);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new JValue (native_p4);
			JNIEnv.CallVoidMethod (Handle, id_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_MediationServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_NetworkExtras_, __args);
			// Releases only the two local references created above. The handles of p0, p1 and p3
			// stay owned by their managed wrappers.
			JNIEnv.DeleteLocalRef (native_p2);
			JNIEnv.DeleteLocalRef (native_p4);
		}

		static Delegate cb_showInterstitial;
#pragma warning disable 0169
		/// <summary>
		/// Uses the same lazy delegate cache as the request path. The delegate wraps
		/// n_ShowInterstitial, which takes only the environment and the receiver.
		/// </summary>
		static Delegate GetShowInterstitialHandler ()
		{
			if (cb_showInterstitial == null)
				cb_showInterstitial = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowInterstitial);
			return cb_showInterstitial;
		}

		static void n_ShowInterstitial (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.IMediationInterstitialAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowInterstitial ();
		}
#pragma warning restore 0169

		public unsafe void ShowInterstitial ()
		{
			// The method takes no arguments, so its descriptor is ()V and CallVoidMethod needs no
			// JValue array.
			if (id_showInterstitial == IntPtr.Zero)
				id_showInterstitial = JNIEnv.GetMethodID (class_ref, "showInterstitial", "()V");
			JNIEnv.CallVoidMethod (Handle, id_showInterstitial);
		}

		IntPtr id_showInterstitial;
		static Delegate cb_getAdditionalParametersType;
#pragma warning disable 0169
		static Delegate GetGetAdditionalParametersTypeHandler ()
		{
			if (cb_getAdditionalParametersType == null)
				cb_getAdditionalParametersType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAdditionalParametersType);
			return cb_getAdditionalParametersType;
		}

		/// <summary>
		/// Returns a new local reference to the Class object reported by the managed
		/// implementation. JNI hands this reference back to the Java caller as the method result.
		/// </summary>
		static IntPtr n_GetAdditionalParametersType (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.IMediationInterstitialAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AdditionalParametersType);
		}
#pragma warning restore 0169

		public unsafe global::Java.Lang.Class AdditionalParametersType {
			get {
				if (id_getAdditionalParametersType == IntPtr.Zero)
					id_getAdditionalParametersType = JNIEnv.GetMethodID (class_ref, "getAdditionalParametersType", "()Ljava/lang/Class;");
				// CallObjectMethod returns a local reference. TransferLocalRef lets the Class
				// wrapper take that reference over, so no DeleteLocalRef is needed here.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_getAdditionalParametersType), JniHandleOwnership.TransferLocalRef);
			}
		}

		IntPtr id_getAdditionalParametersType;
		static Delegate cb_getServerParametersType;
#pragma warning disable 0169
		static Delegate GetGetServerParametersTypeHandler ()
		{
			if (cb_getServerParametersType == null)
				cb_getServerParametersType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetServerParametersType);
			return cb_getServerParametersType;
		}

		/// <summary>
		/// Mirrors n_GetAdditionalParametersType, but forwards the ServerParametersType value of
		/// the managed peer.
		/// </summary>
		static IntPtr n_GetServerParametersType (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.IMediationInterstitialAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ServerParametersType);
		}
#pragma warning restore 0169

		public unsafe global::Java.Lang.Class ServerParametersType {
			get {
				if (id_getServerParametersType == IntPtr.Zero)
					id_getServerParametersType = JNIEnv.GetMethodID (class_ref, "getServerParametersType", "()Ljava/lang/Class;");
				// Uses the same ownership transfer as AdditionalParametersType: the Class wrapper
				// consumes the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_getServerParametersType), JniHandleOwnership.TransferLocalRef);
			}
		}

		IntPtr id_getServerParametersType;
		static Delegate cb_destroy;
#pragma warning disable 0169
		static Delegate GetDestroyHandler ()
		{
			if (cb_destroy == null)
				cb_destroy = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Destroy);
			return cb_destroy;
		}

		static void n_Destroy (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.IMediationInterstitialAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.IMediationInterstitialAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Destroy ();
		}
#pragma warning restore 0169

		public unsafe void Destroy ()
		{
			// Like the other outbound calls, this only invokes the Java method. It neither
			// disposes this wrapper nor releases class_ref, which is kept until Dispose.
			if (id_destroy == IntPtr.Zero)
				id_destroy = JNIEnv.GetMethodID (class_ref, "destroy", "()V");
			JNIEnv.CallVoidMethod (Handle, id_destroy);
		}

		IntPtr id_destroy;
	}
}
