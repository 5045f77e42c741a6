using System;
using Android.Runtime;

namespace Android.Gms.Ads.Mediation {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/MediationAdCallback", DoNotGenerateAcw=true)]
	internal class IMediationAdCallbackInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IMediationAdCallback {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/mediation/MediationAdCallback", typeof (IMediationAdCallbackInvoker));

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

		public static global::Android.Gms.Ads.Mediation.IMediationAdCallback GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdCallback> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.mediation.MediationAdCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMediationAdCallbackInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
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
			global::Android.Gms.Ads.Mediation.IMediationAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdClosed ();
		}
#pragma warning restore 0169

		IntPtr id_onAdClosed;
		public unsafe void OnAdClosed ()
		{
			if (id_onAdClosed == IntPtr.Zero)
				id_onAdClosed = JNIEnv.GetMethodID (class_ref, "onAdClosed", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAdClosed);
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
			global::Android.Gms.Ads.Mediation.IMediationAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdOpened ();
		}
#pragma warning restore 0169

		IntPtr id_onAdOpened;
		public unsafe void OnAdOpened ()
		{
			if (id_onAdOpened == IntPtr.Zero)
				id_onAdOpened = JNIEnv.GetMethodID (class_ref, "onAdOpened", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAdOpened);
		}

		static Delegate cb_reportAdClicked;
#pragma warning disable 0169
		static Delegate GetReportAdClickedHandler ()
		{
			if (cb_reportAdClicked == null)
				cb_reportAdClicked = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ReportAdClicked);
			return cb_reportAdClicked;
		}

		static void n_ReportAdClicked (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ReportAdClicked ();
		}
#pragma warning restore 0169

		IntPtr id_reportAdClicked;
		public unsafe void ReportAdClicked ()
		{
			if (id_reportAdClicked == IntPtr.Zero)
				id_reportAdClicked = JNIEnv.GetMethodID (class_ref, "reportAdClicked", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_reportAdClicked);
		}

		static Delegate cb_reportAdImpression;
#pragma warning disable 0169
		static Delegate GetReportAdImpressionHandler ()
		{
			if (cb_reportAdImpression == null)
				cb_reportAdImpression = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ReportAdImpression);
			return cb_reportAdImpression;
		}

		static void n_ReportAdImpression (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.IMediationAdCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ReportAdImpression ();
		}
#pragma warning restore 0169

		IntPtr id_reportAdImpression;
		public unsafe void ReportAdImpression ()
		{
			if (id_reportAdImpression == IntPtr.Zero)
				id_reportAdImpression = JNIEnv.GetMethodID (class_ref, "reportAdImpression", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_reportAdImpression);
		}

	}
}
