using System;
using Android.Runtime;

namespace Android.Gms.Ads.Mediation {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/MediationAdRequest", DoNotGenerateAcw=true)]
	internal class IMediationAdRequestInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IMediationAdRequest {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/mediation/MediationAdRequest", typeof (IMediationAdRequestInvoker));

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

		public static global::Android.Gms.Ads.Mediation.IMediationAdRequest GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.mediation.MediationAdRequest"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMediationAdRequestInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getBirthday;
#pragma warning disable 0169
		static Delegate GetGetBirthdayHandler ()
		{
			if (cb_getBirthday == null)
				cb_getBirthday = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBirthday);
			return cb_getBirthday;
		}

		static IntPtr n_GetBirthday (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Birthday);
		}
#pragma warning restore 0169

		IntPtr id_getBirthday;
		public unsafe global::Java.Util.Date Birthday {
			get {
				if (id_getBirthday == IntPtr.Zero)
					id_getBirthday = JNIEnv.GetMethodID (class_ref, "getBirthday", "()Ljava/util/Date;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getBirthday), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getGender;
#pragma warning disable 0169
		static Delegate GetGetGenderHandler ()
		{
			if (cb_getGender == null)
				cb_getGender = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetGender);
			return cb_getGender;
		}

		static int n_GetGender (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Gender;
		}
#pragma warning restore 0169

		IntPtr id_getGender;
		public unsafe int Gender {
			get {
				if (id_getGender == IntPtr.Zero)
					id_getGender = JNIEnv.GetMethodID (class_ref, "getGender", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getGender);
			}
		}

		static Delegate cb_isDesignedForFamilies;
#pragma warning disable 0169
		static Delegate GetIsDesignedForFamiliesHandler ()
		{
			if (cb_isDesignedForFamilies == null)
				cb_isDesignedForFamilies = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsDesignedForFamilies);
			return cb_isDesignedForFamilies;
		}

		static bool n_IsDesignedForFamilies (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsDesignedForFamilies;
		}
#pragma warning restore 0169

		IntPtr id_isDesignedForFamilies;
		public unsafe bool IsDesignedForFamilies {
			get {
				if (id_isDesignedForFamilies == IntPtr.Zero)
					id_isDesignedForFamilies = JNIEnv.GetMethodID (class_ref, "isDesignedForFamilies", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isDesignedForFamilies);
			}
		}

		static Delegate cb_isTesting;
#pragma warning disable 0169
		static Delegate GetIsTestingHandler ()
		{
			if (cb_isTesting == null)
				cb_isTesting = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsTesting);
			return cb_isTesting;
		}

		static bool n_IsTesting (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsTesting;
		}
#pragma warning restore 0169

		IntPtr id_isTesting;
		public unsafe bool IsTesting {
			get {
				if (id_isTesting == IntPtr.Zero)
					id_isTesting = JNIEnv.GetMethodID (class_ref, "isTesting", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isTesting);
			}
		}

		static Delegate cb_getKeywords;
#pragma warning disable 0169
		static Delegate GetGetKeywordsHandler ()
		{
			if (cb_getKeywords == null)
				cb_getKeywords = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetKeywords);
			return cb_getKeywords;
		}

		static IntPtr n_GetKeywords (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (__this.Keywords);
		}
#pragma warning restore 0169

		IntPtr id_getKeywords;
		public unsafe global::System.Collections.Generic.ICollection<string> Keywords {
			get {
				if (id_getKeywords == IntPtr.Zero)
					id_getKeywords = JNIEnv.GetMethodID (class_ref, "getKeywords", "()Ljava/util/Set;");
				return global::Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getKeywords), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLocation;
#pragma warning disable 0169
		static Delegate GetGetLocationHandler ()
		{
			if (cb_getLocation == null)
				cb_getLocation = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLocation);
			return cb_getLocation;
		}

		static IntPtr n_GetLocation (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Location);
		}
#pragma warning restore 0169

		IntPtr id_getLocation;
		public unsafe global::Android.Locations.Location Location {
			get {
				if (id_getLocation == IntPtr.Zero)
					id_getLocation = JNIEnv.GetMethodID (class_ref, "getLocation", "()Landroid/location/Location;");
				return global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getLocation), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_taggedForChildDirectedTreatment;
#pragma warning disable 0169
		static Delegate GetTaggedForChildDirectedTreatmentHandler ()
		{
			if (cb_taggedForChildDirectedTreatment == null)
				cb_taggedForChildDirectedTreatment = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_TaggedForChildDirectedTreatment);
			return cb_taggedForChildDirectedTreatment;
		}

		static int n_TaggedForChildDirectedTreatment (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdRequest __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TaggedForChildDirectedTreatment ();
		}
#pragma warning restore 0169

		IntPtr id_taggedForChildDirectedTreatment;
		public unsafe int TaggedForChildDirectedTreatment ()
		{
			if (id_taggedForChildDirectedTreatment == IntPtr.Zero)
				id_taggedForChildDirectedTreatment = JNIEnv.GetMethodID (class_ref, "taggedForChildDirectedTreatment", "()I");
			return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_taggedForChildDirectedTreatment);
		}

	}
}
