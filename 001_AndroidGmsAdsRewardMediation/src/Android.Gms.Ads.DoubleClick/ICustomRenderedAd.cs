/*
 * Wraps a Java object that implements CustomRenderedAd so managed code can call it, and lets Java
 * call into a managed implementation. The constructor checks the handle's Java type, then keeps a
 * global reference to the object's concrete class in class_ref. Each member looks up its JNI
 * method ID against that class on first use and caches it in a per-instance field. Each static n_
 * method receives a call from Java, finds the managed peer for the incoming handle and forwards to
 * the matching interface member. The Get...Handler methods build and cache the delegate for each
 * n_ method, and Dispose releases class_ref before the base disposal runs.
 */
using System;
using Android.Runtime;

namespace Android.Gms.Ads.DoubleClick {
	[global::Android.Runtime.Register ("com/google/android/gms/ads/doubleclick/CustomRenderedAd", DoNotGenerateAcw=true)]
	internal class ICustomRenderedAdInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd {
		/// <summary>
		/// Shared by every instance: holds the Java type name and the managed type behind
		/// java_class_ref, JniPeerMembers and ThresholdType.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/doubleclick/CustomRenderedAd", typeof (ICustomRenderedAdInvoker));

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='CustomRenderedAd']"
		static IntPtr java_class_ref {
			get {
				// Resolved through _members, so this is the interface type itself, not the
				// concrete runtime class kept in class_ref; Validate tests handles against it.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// Returns the concrete class of the wrapped object, not the interface type.
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference set in the constructor and freed in Dispose; every method ID below is
		/// looked up on it, so it must be nonzero before any member is called.
		/// </summary>
		IntPtr class_ref;

		public static global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd> (handle, transfer);
		}

		private static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base constructor call, so a handle of the wrong Java type throws
			// before any peer is bound; the message names the handle's actual class.
			if (!Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				            Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), ("com.google.android.gms.ads.doubleclick.CustomRenderedAd")));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only a nonzero reference and then zeroing it means a second Dispose does
			// not delete the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ICustomRenderedAdInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local reference from GetObjectClass lasts only for the current JNI frame, so it
			// is promoted to a global reference and the local one is released at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		private static Delegate cb_getBaseUrl;
#pragma warning disable 0169
		static Delegate GetGetBaseUrlHandler ()
		{
			// Built on first request and reused after that; the check and the assignment are not
			// locked, so two threads may each build one, and the last write is kept.
			if (cb_getBaseUrl == null)
				cb_getBaseUrl = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBaseUrl);
			return cb_getBaseUrl;
		}

		static IntPtr n_GetBaseUrl (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because Java keeps ownership of native__this; the managed BaseUrl
			// value is then returned to Java as a new Java string.
			global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd __do = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__do.BaseUrl);
		}
#pragma warning restore 0169

		IntPtr id_getBaseUrl;
		public unsafe string BaseUrl {
			get {
				// Zero means the ID has not been looked up yet; after the first call the cached ID
				// is reused for this instance.
				if (id_getBaseUrl == IntPtr.Zero)
					id_getBaseUrl = JNIEnv.GetMethodID (class_ref, "getBaseUrl", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference to a Java string, and
				// TransferLocalRef hands it to GetString, which converts it and releases it.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getBaseUrl), JniHandleOwnership.TransferLocalRef);
			}
		}
		
		private static Delegate cb_getContent;
#pragma warning disable 0169
		static Delegate GetGetContentHandler ()
		{
			if (cb_getContent == null)
				cb_getContent = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetContent);
			return cb_getContent;
		}

		static IntPtr n_GetContent (IntPtr jnienv, IntPtr native__this)
		{
			// Same path as n_GetBaseUrl, but it reads Content.
			global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd __do = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__do.Content);
		}
#pragma warning restore 0169

		IntPtr id_getContent;
		public unsafe string Content {
			get {
				if (id_getContent == IntPtr.Zero)
					id_getContent = JNIEnv.GetMethodID (class_ref, "getContent", "()Ljava/lang/String;");
				// Same pattern as BaseUrl, using the getContent ID.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getContent), JniHandleOwnership.TransferLocalRef);
			}
		}
		
		private static Delegate cb_onAdRendered_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetOnAdRendered_Landroid_view_View_Handler ()
		{
			if (cb_onAdRendered_Landroid_view_View_ == null)
				cb_onAdRendered_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAdRendered_Landroid_view_View_);
			return cb_onAdRendered_Landroid_view_View_;
		}

		static void n_OnAdRendered_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd __do = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A null View from Java reaches OnAdRendered as null.
			global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			__do.OnAdRendered (p0);
		}
#pragma warning restore 0169

		IntPtr id_onAdRendered_Landroid_view_View_;
		public unsafe void OnAdRendered (global::Android.Views.View? p0)
		{
			if (id_onAdRendered_Landroid_view_View_ == IntPtr.Zero)
				id_onAdRendered_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "onAdRendered", "(Landroid/view/View;)V");
			// A single stack slot holds the View argument, matching the one parameter in the
			// (Landroid/view/View;)V signature.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAdRendered_Landroid_view_View_, __args);
		}
		
		private static Delegate cb_recordClick;
#pragma warning disable 0169
		static Delegate GetRecordClickHandler ()
		{
			if (cb_recordClick == null)
				cb_recordClick = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RecordClick);
			return cb_recordClick;
		}

		static void n_RecordClick (IntPtr jnienv, IntPtr native__this)
		{
			// No arguments and no return value, so the call only needs the peer.
			global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd __do = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__do.RecordClick ();
		}
#pragma warning restore 0169

		IntPtr id_recordClick;
		public unsafe void RecordClick ()
		{
			if (id_recordClick == IntPtr.Zero)
				id_recordClick = JNIEnv.GetMethodID (class_ref, "recordClick", "()V");
			// The ()V signature takes no arguments, so no argument array is built.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_recordClick);
		}
		
		private static Delegate cb_recordImpression;
#pragma warning disable 0169
		static Delegate GetRecordImpressionHandler ()
		{
			if (cb_recordImpression == null)
				cb_recordImpression = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RecordImpression);
			return cb_recordImpression;
		}

		static void n_RecordImpression (IntPtr jnienv, IntPtr native__this)
		{
			// Same path as n_RecordClick, forwarding to RecordImpression.
			global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd __do = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__do.RecordImpression ();
		}
#pragma warning restore 0169

		IntPtr id_recordImpression;
		public unsafe void RecordImpression ()
		{
			if (id_recordImpression == IntPtr.Zero)
				id_recordImpression = JNIEnv.GetMethodID (class_ref, "recordImpression", "()V");
			// Like RecordClick, calls a no-argument void Java method with its cached ID.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_recordImpression);
		}
		
	}
}
