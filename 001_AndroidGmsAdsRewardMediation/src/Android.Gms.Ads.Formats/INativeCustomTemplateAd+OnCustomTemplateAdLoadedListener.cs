/*
 * Connects the Java listener that is notified when a custom template ad has loaded with .NET in
 * both directions. The invoker wraps a Java object that already implements the listener and
 * forwards managed OnCustomTemplateAdLoaded calls through JNI. The implementor has its own Java
 * peer, receives the Java call and raises its Handler with the ad wrapped in the event-args class.
 * Calls from Java enter through the static handler getter and its cached delegate, which unwraps
 * the handles and dispatches to the managed object behind the Java instance.
 */
using System;

using Android.Runtime;

namespace Android.Gms.Ads.Formats {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd.OnCustomTemplateAdLoadedListener']"
	[Register ("com/google/android/gms/ads/formats/NativeCustomTemplateAd$OnCustomTemplateAdLoadedListener", DoNotGenerateAcw=true)]
	internal class INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerInvoker : Java.Lang.Object, INativeCustomTemplateAdOnCustomTemplateAdLoadedListener {
		/// <summary>
		/// Holds the interface's Java class for Validate and the managed peer type for
		/// ThresholdType.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/NativeCustomTemplateAd$OnCustomTemplateAdLoadedListener", typeof (INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerInvoker));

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
		/// Returns the concrete class kept in class_ref, not the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference owned by this instance. Dispose releases it and then zeroes it, so
		/// repeated disposal is harmless.
		/// </summary>
		IntPtr class_ref;

		public static INativeCustomTemplateAdOnCustomTemplateAdLoadedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<INativeCustomTemplateAdOnCustomTemplateAdLoadedListener> (handle, transfer);
		}

		/// <summary>
		/// Checked before the base constructor runs. A handle to an object lacking the interface
		/// raises InvalidCastException with its real class name, and no wrapper is created.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.formats.NativeCustomTemplateAd.OnCustomTemplateAdLoadedListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Promotes the class's local reference to a global one so it stays valid across calls,
			// then frees the local reference to avoid filling the local reference table.
			IntPtr lref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (lref);
			JNIEnv.DeleteLocalRef (lref);
		}

		/// <summary>
		/// Delegate created once by the getter below and shared by all instances.
		/// </summary>
		static Delegate cb_onCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the interface method, which is how
		/// Java calls are routed here.
		/// </summary>
		static Delegate GetOnCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_Handler ()
		{
			if (cb_onCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_ == null)
				cb_onCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_);
			return cb_onCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_;
		}

		/// <summary>
		/// Called from Java with borrowed handles that are neither owned nor freed here. The call
		/// goes to the managed object behind native__this.
		/// </summary>
		static void n_OnCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			INativeCustomTemplateAdOnCustomTemplateAdLoadedListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomTemplateAdLoadedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.INativeCustomTemplateAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnCustomTemplateAdLoaded (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID looked up lazily from class_ref on first use and reused afterwards.
		/// </summary>
		IntPtr id_onCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_;
		public unsafe void OnCustomTemplateAdLoaded (global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0)
		{
			if (id_onCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_ == IntPtr.Zero)
				id_onCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_ = JNIEnv.GetMethodID (class_ref, "onCustomTemplateAdLoaded", "(Lcom/google/android/gms/ads/formats/NativeCustomTemplateAd;)V");
			// One-slot argument array on the stack, with a null ad sent as a zero handle. No local
			// reference is created, so nothing needs deleting after the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onCustomTemplateAdLoaded_Lcom_google_android_gms_ads_formats_NativeCustomTemplateAd_, __args);
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd.OnCustomTemplateAdLoadedListener']"
	[global::Android.Runtime.RegisterAttribute ("mono/com/google/android/gms/ads/formats/NativeCustomTemplateAd_OnCustomTemplateAdLoadedListenerImplementor")]
	internal sealed class INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerImplementor : global::Java.Lang.Object, global::Android.Gms.Ads.Formats.INativeCustomTemplateAdOnCustomTemplateAdLoadedListener {
		object sender;

		/// <summary>
		/// Creates the Java peer through its no-argument constructor. The base call takes ownership
		/// of the returned local reference, and sender becomes the sender of each raised event.
		/// </summary>
		public INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/formats/NativeCustomTemplateAd_OnCustomTemplateAdLoadedListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0169
		public EventHandler<NativeCustomTemplateAdOnCustomTemplateAdLoadedEventArgs> Handler;
		public void OnCustomTemplateAdLoaded (global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0)
		{
			// Takes a snapshot of Handler so the null check and the invocation see the same
			// delegate. Without a handler, the load notification is dropped.
			EventHandler<NativeCustomTemplateAdOnCustomTemplateAdLoadedEventArgs> __h = Handler;
			if (__h != null)
				__h (sender, new NativeCustomTemplateAdOnCustomTemplateAdLoadedEventArgs (p0));
		}

		/// <summary>
		/// Reports whether Handler is unset.
		/// </summary>
		internal static bool __IsEmpty (INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerImplementor value)
		{
			return value.Handler == null;
		}
#pragma warning restore 0169
	}

	// sender=NativeCustomTemplateAd, name=OnCustomTemplateAdLoaded
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/interface[@name='NativeCustomTemplateAd.OnCustomTemplateAdLoadedListener']"
	public class NativeCustomTemplateAdOnCustomTemplateAdLoadedEventArgs : global::System.EventArgs {

		/// <summary>
		/// Read-only holder for the loaded ad passed to OnCustomTemplateAdLoaded.
		/// </summary>
		public NativeCustomTemplateAdOnCustomTemplateAdLoadedEventArgs (global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0)
		{
			this.p0 = p0;
		}

		global::Android.Gms.Ads.Formats.INativeCustomTemplateAd p0;
		public global::Android.Gms.Ads.Formats.INativeCustomTemplateAd P0 {
			get { return p0; }
		}
	}
}
