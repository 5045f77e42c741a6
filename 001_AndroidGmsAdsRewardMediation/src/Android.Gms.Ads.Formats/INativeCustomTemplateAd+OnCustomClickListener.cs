/*
 * Bridges the Java click-listener interface for custom template ads to .NET in both directions.
 * The invoker wraps a Java object that already implements the interface, so a managed call to
 * OnCustomClick is forwarded through JNI. The implementor is a managed object with its own Java
 * peer, so calls made from Java reach its Handler and are raised as events carrying the ad and the
 * string argument. Calls from Java enter through the static handler getter, whose cached delegate
 * unwraps the JNI handles and calls the interface method on the managed object behind the Java
 * instance.
 */
using System;
using System.Text;

using Android.Runtime;

namespace Android.Gms.Ads.Formats {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd.OnCustomClickListener']"
	[Register ("com/google/android/gms/ads/formats/NativeCustomTemplateAd$OnCustomClickListener", DoNotGenerateAcw=true)]
	internal class INativeCustomTemplateAdOnCustomClickListenerInvoker : Java.Lang.Object, INativeCustomTemplateAdOnCustomClickListener {
		/// <summary>
		/// Peer-member table keyed by the Java interface name. It supplies the interface class
		/// reference that Validate checks against and the managed type reported as ThresholdType.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/NativeCustomTemplateAd$OnCustomClickListener", typeof (INativeCustomTemplateAdOnCustomClickListenerInvoker));

		/// <summary>
		/// Handle of the interface class, not of the wrapped object's class, so it is suited only
		/// to the instance-of check.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Reports the object's concrete runtime class, which the constructor captures, rather than
		/// the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static INativeCustomTemplateAdOnCustomClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<INativeCustomTemplateAdOnCustomClickListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor. A handle whose object does not implement the interface
		/// throws InvalidCastException naming its actual class, and no wrapper is built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.formats.NativeCustomTemplateAd.OnCustomClickListener"));
			return handle;
		}

		/// <summary>
		/// Zeroes the field after deleting it, so a second Dispose call does not free the same
		/// global reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INativeCustomTemplateAdOnCustomClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class arrives as a local reference. It is promoted to a global one so that it
			// outlives the current JNI frame, and then the local reference is freed.
			IntPtr lref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (lref);
			JNIEnv.DeleteLocalRef (lref);
		}

		/// <summary>
		/// Marshaling delegate built on the first request and reused for every later Java callback.
		/// </summary>
		static Delegate cb_onCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on the interface method as the source of the delegate
		/// bound to the Java method.
		/// </summary>
		static Delegate GetOnCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_Handler ()
		{
			if (cb_onCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_ == null)
				cb_onCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_);
			return cb_onCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point when Java calls onCustomClick. All three handles are borrowed with
		/// DoNotTransfer, so no JNI reference is released here.
		/// </summary>
		static void n_OnCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			INativeCustomTemplateAdOnCustomClickListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.INativeCustomTemplateAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnCustomClick (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance after the first lookup against the object's own class.
		/// </summary>
		IntPtr id_onCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_;
		public unsafe void OnCustomClick (global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0, string p1)
		{
			if (id_onCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_ == IntPtr.Zero)
				id_onCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onCustomClick", "(Lcom/google/android/gms/ads/formats/NativeCustomTemplateAd;Ljava/lang/String;)V");
			// The string becomes a JNI local reference that is deleted after the call. A null ad
			// is passed as a zero handle, which Java sees as null.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (Handle, id_onCustomClick_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd.OnCustomClickListener']"
	[global::Android.Runtime.RegisterAttribute ("mono/com/google/android/gms/ads/formats/NativeCustomTemplateAd_OnCustomClickListenerImplementor")]
	internal sealed class INativeCustomTemplateAdOnCustomClickListenerImplementor : global::Java.Lang.Object, global::Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomClickListener {
		object sender;

		/// <summary>
		/// StartCreateInstance builds the Java peer with its no-argument constructor, and the base
		/// call takes ownership of the returned local reference. FinishCreateInstance then
		/// completes construction before sender is stored for use as every event's sender.
		/// </summary>
		public INativeCustomTemplateAdOnCustomClickListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/formats/NativeCustomTemplateAd_OnCustomClickListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0169
		public EventHandler<NativeCustomTemplateAdOnCustomClickEventArgs> Handler;
		public void OnCustomClick (global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0, string p1)
		{
			// Reads the field once, so a handler removed on another thread between the check and
			// the call cannot cause a null invocation. With no handler, the click is ignored.
			EventHandler<NativeCustomTemplateAdOnCustomClickEventArgs> __h = Handler;
			if (__h != null)
				__h (sender, new NativeCustomTemplateAdOnCustomClickEventArgs (p0, p1));
		}

		/// <summary>
		/// True when no handler is attached.
		/// </summary>
		internal static bool __IsEmpty (INativeCustomTemplateAdOnCustomClickListenerImplementor value)
		{
			return value.Handler == null;
		}
#pragma warning restore 0169
	}

	// sender=NativeCustomTemplateAd, name=OnCustomClick
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd.OnCustomClickListener']"
	public class NativeCustomTemplateAdOnCustomClickEventArgs : global::System.EventArgs {

		/// <summary>
		/// Carries the two onCustomClick arguments unchanged, exposed read-only as P0 and P1.
		/// </summary>
		public NativeCustomTemplateAdOnCustomClickEventArgs (global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0, string p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0;
		public global::Android.Gms.Ads.Formats.INativeCustomTemplateAd P0 {
			get { return p0; }
		}

		string p1;
		public string P1 {
			get { return p1; }
		}
	}
}
