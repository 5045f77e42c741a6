/*
 * Bridges the Java OnCustomRenderedAdLoadedListener callback in both directions and turns it into
 * a .NET event. The invoker wraps a Java listener so managed code can call
 * onCustomRenderedAdLoaded on it. It uses the same pattern as the ad wrapper: validate the type,
 * keep the class, look up the method ID on first call. The implementor is a Java-side object
 * created in two steps. When Java calls it, it raises Handler with its stored sender and a
 * CustomRenderedAdLoadedEventArgs carrying the loaded ad. __IsEmpty tells whether any delegate is
 * still attached.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Android.Gms.Ads.DoubleClick {
	[global::Android.Runtime.Register ("com/google/android/gms/ads/doubleclick/OnCustomRenderedAdLoadedListener", DoNotGenerateAcw=true)]
	internal class IOnCustomRenderedAdLoadedListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.DoubleClick.IOnCustomRenderedAdLoadedListener {
		/// <summary>
		/// Shared type data for java_class_ref, JniPeerMembers and ThresholdType across all invoker
		/// instances.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/doubleclick/OnCustomRenderedAdLoadedListener", typeof (IOnCustomRenderedAdLoadedListenerInvoker));

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.doubleclick']/interface[@name='OnCustomRenderedAdLoadedListener']"
		static IntPtr java_class_ref {
			get {
				// Refers to the listener interface type that Validate checks handles against.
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

		/// <summary>
		/// Global reference to the wrapped listener's concrete class, created in the constructor
		/// and released in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static global::Android.Gms.Ads.DoubleClick.IOnCustomRenderedAdLoadedListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.IOnCustomRenderedAdLoadedListener> (handle, transfer);
		}

		private static IntPtr Validate (IntPtr handle)
		{
			// A handle whose object does not implement the listener interface throws
			// InvalidCastException before the base constructor binds it.
			if (!Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				            Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), ("com.google.android.gms.ads.doubleclick.OnCustomRenderedAdLoadedListener")));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete keeps a repeated Dispose from deleting the reference again.
			if (this.class_ref != IntPtr.Zero)
				Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnCustomRenderedAdLoadedListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class reference is promoted from local to global so the cached method lookups
			// stay valid beyond this JNI frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		private static Delegate cb_onCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_;
#pragma warning disable 0169
		static Delegate GetOnCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_Handler ()
		{
			// Lazily built and cached; without a lock, concurrent first calls may each create a
			// delegate.
			if (cb_onCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_ == null)
				cb_onCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_);
			return cb_onCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_;
		}

		static void n_OnCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Java keeps ownership of native__this, so DoNotTransfer is used.
			global::Android.Gms.Ads.DoubleClick.IOnCustomRenderedAdLoadedListener __do = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.IOnCustomRenderedAdLoadedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The ad handle is turned into a managed ICustomRenderedAd; a null handle from Java is
			// passed on as null.
			global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd? p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			__do.OnCustomRenderedAdLoaded (p0);
		}
#pragma warning restore 0169

		IntPtr id_onCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_;
		public unsafe void OnCustomRenderedAdLoaded (global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd? p0)
		{
			// Looked up once per instance on class_ref and reused afterwards.
			if (id_onCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_ == IntPtr.Zero)
				id_onCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_ = JNIEnv.GetMethodID (class_ref, "onCustomRenderedAdLoaded", "(Lcom/google/android/gms/ads/doubleclick/CustomRenderedAd;)V");
			// One JValue for the single ad argument in the method signature.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCustomRenderedAdLoaded_Lcom_google_android_gms_ads_doubleclick_CustomRenderedAd_, __args);
		}
		
	}

	/// <summary>
	/// Carries the ad from the callback to event handlers unchanged, so P0 may be null.
	/// </summary>
	public class CustomRenderedAdLoadedEventArgs : global::System.EventArgs {

		global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd? p0;

		public CustomRenderedAdLoadedEventArgs (global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd? p0)
		{
			this.p0 = p0;
		}
		public global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd? P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/doubleclick/OnCustomRenderedAdLoadedListenerImplementor")]
	internal sealed class IOnCustomRenderedAdLoadedListenerImplementor : global::Java.Lang.Object, IOnCustomRenderedAdLoadedListener {
		/// <summary>
		/// Passed as the sender of every Handler invocation.
		/// </summary>
		object sender;

		/// <summary>
		/// The Java object is created in two steps with the no-argument ()V signature:
		/// StartCreateInstance before the base constructor takes ownership of the local reference,
		/// and FinishCreateInstance after the managed peer is bound.
		/// </summary>
		public IOnCustomRenderedAdLoadedListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/doubleclick/OnCustomRenderedAdLoadedListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		/// <summary>
		/// Set and changed outside this class; while it is null, incoming callbacks are dropped.
		/// </summary>
		public EventHandler<CustomRenderedAdLoadedEventArgs>? Handler;

		public void OnCustomRenderedAdLoaded (global::Android.Gms.Ads.DoubleClick.ICustomRenderedAd? p0)
		{
			// Copying to a local first means a handler removed between the null check and the call
			// cannot cause a null invocation.
			var __h = Handler;
			if (__h != null)
				__h (sender, new CustomRenderedAdLoadedEventArgs (p0));
		}
#pragma warning restore 0649

		/// <summary>
		/// Returns true once no delegate is attached to Handler.
		/// </summary>
		internal static bool __IsEmpty (IOnCustomRenderedAdLoadedListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
