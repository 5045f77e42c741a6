/*
 * Wraps a Java object that implements the native mediation ad request interface so managed code
 * can read its settings through JNI. The constructor first checks the handle's Java type with
 * Validate, then keeps a global reference to the object's runtime class in class_ref. Each
 * property or method looks up its Java method ID against class_ref on first use, caches it in an
 * instance field, and calls through the object handle. The static n_ methods handle calls arriving
 * from Java: they find the managed peer for the incoming handle and forward to the matching
 * member, and each Get...Handler method builds and caches the delegate for one of them. Dispose
 * releases class_ref before the base cleanup runs.
 */
using System;
using Android.Runtime;

namespace Android.Gms.Ads.Mediation {
	/// <summary>
	/// Maps this type to the Java interface name; DoNotGenerateAcw tells the build not to produce a
	/// Java callable wrapper for it, since it only wraps existing Java objects.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/NativeMediationAdRequest", DoNotGenerateAcw=true)]
	internal class INativeMediationAdRequestInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.INativeMediationAdRequest {

		/// <summary>
		/// Per-type JNI metadata shared by every instance, keyed on the Java interface name; it
		/// supplies both java_class_ref and ThresholdType.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/mediation/NativeMediationAdRequest", typeof (INativeMediationAdRequestInvoker));

		/// <summary>
		/// Handle of the Java interface class itself, used only by Validate for instance checks,
		/// unlike class_ref, which holds each object's concrete runtime class.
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
		/// Reports the concrete runtime class held in class_ref rather than the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference owned by this instance: set in the constructor and reset to zero by
		/// Dispose. Every method-ID lookup below resolves against it, so members should only be
		/// used between construction and Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject so callers get the interface type back; transfer says whether
		/// the returned peer takes ownership of the handle's reference.
		/// </summary>
		public static new global::Android.Gms.Ads.Mediation.INativeMediationAdRequest GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Android.Gms.Ads.Mediation.INativeMediationAdRequest> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Validate runs inside the base constructor call, so a handle of another Java type
			// throws InvalidCastException before any peer is set up; the message names the actual
			// Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.mediation.NativeMediationAdRequest"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference first and then zeros it, so a second Dispose call
			// finds zero and does not delete the same reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INativeMediationAdRequestInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is only valid in the current JNI
			// frame, so it is promoted to a global reference and the local one is freed right away
			// to keep the local reference table from filling.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Delegate cached in a static field and shared by every instance; it is created on the
		/// first request and reused after that. The PP_F marshal type means two pointer arguments
		/// and a float result.
		/// </summary>
		static Delegate cb_getAdVolume;
		static Delegate GetGetAdVolumeHandler ()
		{
			if (cb_getAdVolume == null)
				cb_getAdVolume = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetAdVolume);
			return cb_getAdVolume;
		}

		/// <summary>
		/// Method-ID cache for this instance; zero means getAdVolume has not been looked up yet.
		/// </summary>
		IntPtr id_getAdVolume;

		static float n_GetAdVolume (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the incoming this reference belongs to the JNI caller
			// and must not be freed by the managed peer.
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.AdVolume;
		}

		public float AdVolume {
			get {
				if (id_getAdVolume == IntPtr.Zero)
					id_getAdVolume = JNIEnv.GetMethodID (class_ref, "getAdVolume", "()F");
				return JNIEnv.CallFloatMethod (((global::Java.Lang.Object) this).Handle, id_getAdVolume);
			}
		}

		static Delegate cb_isAdMuted;
		static Delegate GetIsAdMutedHandler ()
		{
			if (cb_isAdMuted == null)
				cb_isAdMuted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsAdMuted);
			return cb_isAdMuted;
		}

		IntPtr id_isAdMuted;

		static bool n_IsAdMuted (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.IsAdMuted;
		}

		public bool IsAdMuted {
			get {
				if (id_isAdMuted == IntPtr.Zero)
					id_isAdMuted = JNIEnv.GetMethodID (class_ref, "isAdMuted", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isAdMuted);
			}
		}

		static Delegate cb_isAppInstallAdRequested;
		static Delegate GetIsAppInstallAdRequestedHandler ()
		{
			if (cb_isAppInstallAdRequested == null)
				cb_isAppInstallAdRequested = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsAppInstallAdRequested);
			return cb_isAppInstallAdRequested;
		}

		IntPtr id_isAppInstallAdRequested;

		static bool n_IsAppInstallAdRequested (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.IsAppInstallAdRequested;
		}

		public bool IsAppInstallAdRequested {
			get {
				if (id_isAppInstallAdRequested == IntPtr.Zero)
					id_isAppInstallAdRequested = JNIEnv.GetMethodID (class_ref, "isAppInstallAdRequested", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isAppInstallAdRequested);
			}
		}

		static Delegate cb_isContentAdRequested;
		static Delegate GetIsContentAdRequestedHandler ()
		{
			if (cb_isContentAdRequested == null)
				cb_isContentAdRequested = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsContentAdRequested);
			return cb_isContentAdRequested;
		}

		IntPtr id_isContentAdRequested;

		static bool n_IsContentAdRequested (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.IsContentAdRequested;
		}

		public bool IsContentAdRequested {
			get {
				if (id_isContentAdRequested == IntPtr.Zero)
					id_isContentAdRequested = JNIEnv.GetMethodID (class_ref, "isContentAdRequested", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isContentAdRequested);
			}
		}

		static Delegate cb_isUnifiedNativeAdRequested;
		static Delegate GetIsUnifiedNativeAdRequestedHandler ()
		{
			if (cb_isUnifiedNativeAdRequested == null)
				cb_isUnifiedNativeAdRequested = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsUnifiedNativeAdRequested);
			return cb_isUnifiedNativeAdRequested;
		}

		IntPtr id_isUnifiedNativeAdRequested;

		static bool n_IsUnifiedNativeAdRequested (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.IsUnifiedNativeAdRequested;
		}

		public bool IsUnifiedNativeAdRequested {
			get {
				if (id_isUnifiedNativeAdRequested == IntPtr.Zero)
					id_isUnifiedNativeAdRequested = JNIEnv.GetMethodID (class_ref, "isUnifiedNativeAdRequested", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isUnifiedNativeAdRequested);
			}
		}

		static Delegate cb_getNativeAdOptions;
		static Delegate GetGetNativeAdOptionsHandler ()
		{
			if (cb_getNativeAdOptions == null)
				cb_getNativeAdOptions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNativeAdOptions);
			return cb_getNativeAdOptions;
		}

		IntPtr id_getNativeAdOptions;

		static IntPtr n_GetNativeAdOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Turns the managed options object into a new local JNI reference so it can be
			// returned to the Java caller.
			return JNIEnv.ToLocalJniHandle (__this.NativeAdOptions);
		}

		public global::Android.Gms.Ads.Formats.NativeAdOptions NativeAdOptions {
			get {
				if (id_getNativeAdOptions == IntPtr.Zero)
					id_getNativeAdOptions = JNIEnv.GetMethodID (class_ref, "getNativeAdOptions", "()Lcom/google/android/gms/ads/formats/NativeAdOptions;");
				// CallObjectMethod returns a local reference; the next line hands it to the
				// wrapper with TransferLocalRef, so the wrapper takes ownership and frees it.
				IntPtr __ret = JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getNativeAdOptions);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeAdOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_zzuj;
		static Delegate GetZzujHandler ()
		{
			if (cb_zzuj == null)
				cb_zzuj = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_Zzuj);
			return cb_zzuj;
		}

		IntPtr id_zzuj;

		static bool n_Zzuj (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.Zzuj ();
		}

		/// <summary>
		/// Calls the Java method zzuj with descriptor "()Z" and returns its boolean result as-is.
		/// </summary>
		public bool Zzuj ()
		{
			if (id_zzuj == IntPtr.Zero)
				id_zzuj = JNIEnv.GetMethodID (class_ref, "zzuj", "()Z");
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_zzuj);
		}

		static Delegate cb_zzuk;
		static Delegate GetZzukHandler ()
		{
			if (cb_zzuk == null)
				cb_zzuk = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Zzuk);
			return cb_zzuk;
		}

		IntPtr id_zzuk;

		static IntPtr n_Zzuk (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JavaDictionary converts the managed dictionary into a local handle for a
			// java.util.Map that the Java caller can use.
			return Android.Runtime.JavaDictionary<string, global::Java.Lang.Boolean>.ToLocalJniHandle (__this.Zzuk ());
		}

		public global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Boolean> Zzuk ()
		{
			if (id_zzuk == IntPtr.Zero)
				id_zzuk = JNIEnv.GetMethodID (class_ref, "zzuk", "()Ljava/util/Map;");
			IntPtr __ret = JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_zzuk);
			// Wraps the returned java.util.Map as a dictionary with string keys and Java Boolean
			// values, taking ownership of the local reference.
			return Android.Runtime.JavaDictionary<string, global::Java.Lang.Boolean>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getBirthday;
		/// <summary>
		/// The Obsolete marking is carried by the handler and callback for getBirthday, getGender
		/// and isDesignedForFamilies.
		/// </summary>
		[global::System.Obsolete]
		static Delegate GetGetBirthdayHandler ()
		{
			if (cb_getBirthday == null)
				cb_getBirthday = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBirthday);
			return cb_getBirthday;
		}

		[global::System.Obsolete]
		static IntPtr n_GetBirthday (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Birthday);
		}

		IntPtr id_getBirthday;
		public global::Java.Util.Date Birthday {
			get {
				if (id_getBirthday == IntPtr.Zero)
					id_getBirthday = JNIEnv.GetMethodID (class_ref, "getBirthday", "()Ljava/util/Date;");
				IntPtr __ret = JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getBirthday);
				// Wraps the returned reference as a java.util.Date peer, taking ownership of the
				// local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getGender;
		[global::System.Obsolete]
		static Delegate GetGetGenderHandler ()
		{
			if (cb_getGender == null)
				cb_getGender = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetGender);
			return cb_getGender;
		}

		[global::System.Obsolete]
		static int n_GetGender (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.Gender;
		}

		IntPtr id_getGender;
		public int Gender {
			get {
				if (id_getGender == IntPtr.Zero)
					id_getGender = JNIEnv.GetMethodID (class_ref, "getGender", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getGender);
			}
		}

		static Delegate cb_isDesignedForFamilies;
		[global::System.Obsolete]
		static Delegate GetIsDesignedForFamiliesHandler ()
		{
			if (cb_isDesignedForFamilies == null)
				cb_isDesignedForFamilies = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsDesignedForFamilies);
			return cb_isDesignedForFamilies;
		}

		[global::System.Obsolete]
		static bool n_IsDesignedForFamilies (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.IsDesignedForFamilies;
		}

		IntPtr id_isDesignedForFamilies;
		public bool IsDesignedForFamilies {
			get {
				if (id_isDesignedForFamilies == IntPtr.Zero)
					id_isDesignedForFamilies = JNIEnv.GetMethodID (class_ref, "isDesignedForFamilies", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isDesignedForFamilies);
			}
		}

		static Delegate cb_isTesting;
		static Delegate GetIsTestingHandler ()
		{
			if (cb_isTesting == null)
				cb_isTesting = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsTesting);
			return cb_isTesting;
		}

		static bool n_IsTesting (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.IsTesting;
		}

		IntPtr id_isTesting;
		public bool IsTesting {
			get {
				if (id_isTesting == IntPtr.Zero)
					id_isTesting = JNIEnv.GetMethodID (class_ref, "isTesting", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isTesting);
			}
		}

		static Delegate cb_getKeywords;
		static Delegate GetGetKeywordsHandler ()
		{
			if (cb_getKeywords == null)
				cb_getKeywords = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetKeywords);
			return cb_getKeywords;
		}

		static IntPtr n_GetKeywords (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JavaSet converts the managed keyword collection into a local handle for a
			// java.util.Set.
			return Android.Runtime.JavaSet<string>.ToLocalJniHandle (__this.Keywords);
		}

		IntPtr id_getKeywords;
		public global::System.Collections.Generic.ICollection<string> Keywords {
			get {
				if (id_getKeywords == IntPtr.Zero)
					id_getKeywords = JNIEnv.GetMethodID (class_ref, "getKeywords", "()Ljava/util/Set;");
				IntPtr __ret = JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getKeywords);
				// Wraps the returned java.util.Set as a string collection, taking ownership of the
				// local reference.
				return Android.Runtime.JavaSet<string>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLocation;
		static Delegate GetGetLocationHandler ()
		{
			if (cb_getLocation == null)
				cb_getLocation = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLocation);
			return cb_getLocation;
		}

		static IntPtr n_GetLocation (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Location);
		}

		IntPtr id_getLocation;
		public global::Android.Locations.Location Location {
			get {
				if (id_getLocation == IntPtr.Zero)
					id_getLocation = JNIEnv.GetMethodID (class_ref, "getLocation", "()Landroid/location/Location;");
				IntPtr __ret = JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getLocation);
				// Wraps the returned reference as an Android Location peer with ownership of the
				// local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_taggedForChildDirectedTreatment;
		static Delegate GetTaggedForChildDirectedTreatmentHandler ()
		{
			if (cb_taggedForChildDirectedTreatment == null)
				cb_taggedForChildDirectedTreatment = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_TaggedForChildDirectedTreatment);
			return cb_taggedForChildDirectedTreatment;
		}

		static int n_TaggedForChildDirectedTreatment (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.INativeMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.INativeMediationAdRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.TaggedForChildDirectedTreatment ();
		}

		IntPtr id_taggedForChildDirectedTreatment;

		/// <summary>
		/// Exposed as a method rather than a property; it calls the Java method with descriptor
		/// "()I" and returns the int unchanged.
		/// </summary>
		public int TaggedForChildDirectedTreatment ()
		{
			if (id_taggedForChildDirectedTreatment == IntPtr.Zero)
				id_taggedForChildDirectedTreatment = JNIEnv.GetMethodID (class_ref, "taggedForChildDirectedTreatment", "()I");
			return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_taggedForChildDirectedTreatment);
		}

	}
}
