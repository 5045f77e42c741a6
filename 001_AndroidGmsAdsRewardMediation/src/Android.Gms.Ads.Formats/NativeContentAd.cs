/*
 * Exposes the Java native content ad type to .NET as an abstract managed peer, so Java can call
 * .NET overrides and .NET code can read ad assets. For each Java getter, a static handler lazily
 * builds a delegate that the runtime binds to the registered Java method. When Java calls that
 * method, the n_ callback finds the managed peer for the Java handle, reads the abstract property
 * and hands the value back as a local JNI reference. Text assets arrive as ICharSequence, with
 * string properties that call ToString on them. The nested listener types carry the ad-loaded
 * callback both ways: the invoker forwards .NET calls to a Java listener, and the implementor
 * turns Java callbacks into a .NET EventHandler raised with a stored sender.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Android.OS;
using Java.Interop;
using Java.Lang;
using Android.Gms.Ads.Formats;
using Android.Gms.Ads;
using Java.Util;
using Android;

namespace Android.Gms.Ads.Formats {

	/// <summary>
	/// Every use of this class compiles with an obsolete warning. Register ties the class to its
	/// Java name, and DoNotGenerateAcw means no Java callable wrapper is emitted, because the Java
	/// class already exists.
	/// </summary>
	[global::System.ObsoleteAttribute (@"This class is obsoleted in this android platform")]
	[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/NativeContentAd", DoNotGenerateAcw=true)]
	public abstract class NativeContentAd : global::Android.Gms.Ads.Formats.NativeAd {

		/// <summary>
		/// One table of JNI class and method lookups for the Java class, shared by all instances.
		/// JniPeerMembers, class_ref and both threshold properties read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/NativeContentAd", typeof (global::Android.Gms.Ads.Formats.NativeContentAd));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// new hides the parent's class_ref, so code in this class resolves the NativeContentAd
		/// Java class rather than the NativeAd one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The threshold class and type are used by the base peer logic to tell whether the object
		/// is exactly this bound type or a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. transfer says whether this peer takes over the given
		/// reference or leaves it to the caller.
		/// </summary>
		protected NativeContentAd (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Stays null until the runtime first asks for the getAdChoicesInfo handler. After that,
		/// one delegate serves all instances.
		/// </summary>
		static Delegate cb_getAdChoicesInfo;
		#pragma warning disable 0169
		/// <summary>
		/// This method's name appears in the Register attribute on AdChoicesInfo, and the runtime
		/// calls it by that name when it binds the Java method to managed code.
		/// </summary>
		static Delegate GetGetAdChoicesInfoHandler ()
		{
			if (cb_getAdChoicesInfo == null)
				cb_getAdChoicesInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAdChoicesInfo);
			return cb_getAdChoicesInfo;
		}

		/// <summary>
		/// Java enters here with raw env and object pointers. DoNotTransfer leaves Java's reference
		/// untouched. The property value goes back as a new local reference that becomes the Java
		/// method's return value, and a null value becomes a zero handle.
		/// </summary>
		static IntPtr n_GetAdChoicesInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AdChoicesInfo);
		}
	#pragma warning restore 0169

		/// <summary>
		/// Subclasses supply the value. The Register attribute names the Java getter, its JNI
		/// signature and the handler above that connects the two.
		/// </summary>
		public abstract global::Android.Gms.Ads.Formats.NativeAd.AdChoicesInfo AdChoicesInfo {
			[Register ("getAdChoicesInfo", "()Lcom/google/android/gms/ads/formats/NativeAd$AdChoicesInfo;", "GetGetAdChoicesInfoHandler")] get;
		}

		static Delegate cb_getAdvertiser;
		#pragma warning disable 0169
		static Delegate GetGetAdvertiserHandler ()
		{
			if (cb_getAdvertiser == null)
				cb_getAdvertiser = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAdvertiser);
			return cb_getAdvertiser;
		}

		static IntPtr n_GetAdvertiser (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// CharSequence.ToLocalJniHandle turns the managed ICharSequence into the
			// java/lang/CharSequence handle that the registered signature promises.
			return CharSequence.ToLocalJniHandle (__this.AdvertiserFormatted);
		}
	#pragma warning restore 0169

		/// <summary>
		/// String view of AdvertiserFormatted. A null sequence gives null, and otherwise its
		/// ToString text, so styling on a spanned sequence is dropped and only the characters
		/// remain.
		/// </summary>
		public string Advertiser {
			get {
				var __v = AdvertiserFormatted;
				return __v != null ? __v.ToString () : null;
			}
		}

		public abstract global::Java.Lang.ICharSequence AdvertiserFormatted {
			[Register ("getAdvertiser", "()Ljava/lang/CharSequence;", "GetGetAdvertiserHandler")] get;
		}

		static Delegate cb_getBody;
		#pragma warning disable 0169
		static Delegate GetGetBodyHandler ()
		{
			if (cb_getBody == null)
				cb_getBody = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBody);
			return cb_getBody;
		}

		/// <summary>
		/// Same callback shape as the advertiser one. The body text crosses to Java as a
		/// CharSequence handle.
		/// </summary>
		static IntPtr n_GetBody (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return CharSequence.ToLocalJniHandle (__this.BodyFormatted);
		}
	#pragma warning restore 0169

		/// <summary>
		/// Null stays null, and any other sequence is flattened with ToString.
		/// </summary>
		public string Body {
			get {
				var __v = BodyFormatted;
				return __v != null ? __v.ToString () : null;
			}
		}

		public abstract global::Java.Lang.ICharSequence BodyFormatted {
			[Register ("getBody", "()Ljava/lang/CharSequence;", "GetGetBodyHandler")] get;
		}

		static Delegate cb_getCallToAction;
		#pragma warning disable 0169
		static Delegate GetGetCallToActionHandler ()
		{
			if (cb_getCallToAction == null)
				cb_getCallToAction = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCallToAction);
			return cb_getCallToAction;
		}

		/// <summary>
		/// Call-to-action text returns to Java through the same CharSequence conversion as the
		/// other text assets.
		/// </summary>
		static IntPtr n_GetCallToAction (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return CharSequence.ToLocalJniHandle (__this.CallToActionFormatted);
		}
	#pragma warning restore 0169

		/// <summary>
		/// Null-safe string form of CallToActionFormatted.
		/// </summary>
		public string CallToAction {
			get {
				var __v = CallToActionFormatted;
				return __v != null ? __v.ToString () : null;
			}
		}

		public abstract global::Java.Lang.ICharSequence CallToActionFormatted {
			[Register ("getCallToAction", "()Ljava/lang/CharSequence;", "GetGetCallToActionHandler")] get;
		}

		static Delegate cb_getExtras;
		#pragma warning disable 0169
		static Delegate GetGetExtrasHandler ()
		{
			if (cb_getExtras == null)
				cb_getExtras = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetExtras);
			return cb_getExtras;
		}

		/// <summary>
		/// A Bundle is an ordinary Java peer, so JNIEnv.ToLocalJniHandle is enough here. No
		/// CharSequence conversion is needed.
		/// </summary>
		static IntPtr n_GetExtras (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Extras);
		}
	#pragma warning restore 0169

		public abstract global::Android.OS.Bundle Extras {
			[Register ("getExtras", "()Landroid/os/Bundle;", "GetGetExtrasHandler")] get;
		}

		static Delegate cb_getHeadline;
		#pragma warning disable 0169
		static Delegate GetGetHeadlineHandler ()
		{
			if (cb_getHeadline == null)
				cb_getHeadline = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHeadline);
			return cb_getHeadline;
		}

		/// <summary>
		/// Headline text is converted to a CharSequence handle for Java.
		/// </summary>
		static IntPtr n_GetHeadline (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return CharSequence.ToLocalJniHandle (__this.HeadlineFormatted);
		}
	#pragma warning restore 0169

		/// <summary>
		/// Null-safe string form of HeadlineFormatted.
		/// </summary>
		public string Headline {
			get {
				var __v = HeadlineFormatted;
				return __v != null ? __v.ToString () : null;
			}
		}

		public abstract global::Java.Lang.ICharSequence HeadlineFormatted {
			[Register ("getHeadline", "()Ljava/lang/CharSequence;", "GetGetHeadlineHandler")] get;
		}

		static Delegate cb_getImages;
		#pragma warning disable 0169
		static Delegate GetGetImagesHandler ()
		{
			if (cb_getImages == null)
				cb_getImages = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImages);
			return cb_getImages;
		}

		/// <summary>
		/// JavaList&lt;Image&gt;.ToLocalJniHandle turns the managed IList into the java/util/List
		/// handle that the ()Ljava/util/List; signature expects.
		/// </summary>
		static IntPtr n_GetImages (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaList<global::Android.Gms.Ads.Formats.NativeAd.Image>.ToLocalJniHandle (__this.Images);
		}
	#pragma warning restore 0169

		/// <summary>
		/// The Java signature only says List. The element type Image is fixed by this binding, not
		/// by the JNI descriptor.
		/// </summary>
		public abstract global::System.Collections.Generic.IList<global::Android.Gms.Ads.Formats.NativeAd.Image> Images {
			[Register ("getImages", "()Ljava/util/List;", "GetGetImagesHandler")] get;
		}

		static Delegate cb_getLogo;
		#pragma warning disable 0169
		static Delegate GetGetLogoHandler ()
		{
			if (cb_getLogo == null)
				cb_getLogo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLogo);
			return cb_getLogo;
		}

		static IntPtr n_GetLogo (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Logo is a single Image peer, returned the same way as the other object-valued
			// getters.
			return JNIEnv.ToLocalJniHandle (__this.Logo);
		}
	#pragma warning restore 0169

		public abstract global::Android.Gms.Ads.Formats.NativeAd.Image Logo {
			[Register ("getLogo", "()Lcom/google/android/gms/ads/formats/NativeAd$Image;", "GetGetLogoHandler")] get;
		}

		static Delegate cb_getMediationAdapterClassName;
		#pragma warning disable 0169
		static Delegate GetGetMediationAdapterClassNameHandler ()
		{
			if (cb_getMediationAdapterClassName == null)
				cb_getMediationAdapterClassName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMediationAdapterClassName);
			return cb_getMediationAdapterClassName;
		}

		/// <summary>
		/// The adapter class name reaches Java as a CharSequence even though .NET also exposes it
		/// as a string.
		/// </summary>
		static IntPtr n_GetMediationAdapterClassName (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return CharSequence.ToLocalJniHandle (__this.MediationAdapterClassNameFormatted);
		}
	#pragma warning restore 0169

		/// <summary>
		/// Null-safe string form of MediationAdapterClassNameFormatted.
		/// </summary>
		public string MediationAdapterClassName {
			get {
				var __v = MediationAdapterClassNameFormatted;
				return __v != null ? __v.ToString () : null;
			}
		}

		public abstract global::Java.Lang.ICharSequence MediationAdapterClassNameFormatted {
			[Register ("getMediationAdapterClassName", "()Ljava/lang/CharSequence;", "GetGetMediationAdapterClassNameHandler")] get;
		}

		static Delegate cb_getVideoController;
		#pragma warning disable 0169
		static Delegate GetGetVideoControllerHandler ()
		{
			if (cb_getVideoController == null)
				cb_getVideoController = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetVideoController);
			return cb_getVideoController;
		}

		static IntPtr n_GetVideoController (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The video controller is returned as a plain Java object handle.
			return JNIEnv.ToLocalJniHandle (__this.VideoController);
		}
	#pragma warning restore 0169

		public abstract global::Android.Gms.Ads.VideoController VideoController {
			[Register ("getVideoController", "()Lcom/google/android/gms/ads/VideoController;", "GetGetVideoControllerHandler")] get;
		}

		static Delegate cb_destroy;
		#pragma warning disable 0169
		static Delegate GetDestroyHandler ()
		{
			if (cb_destroy == null)
				cb_destroy = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Destroy);
			return cb_destroy;
		}

		/// <summary>
		/// Unlike the getters, destroy returns nothing, so this callback is an Action and Java gets
		/// no handle back.
		/// </summary>
		static void n_Destroy (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Formats.NativeContentAd __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Destroy ();
		}
	#pragma warning restore 0169

		[Register ("destroy", "()V", "GetDestroyHandler")]
		public abstract void Destroy ();

		/// <summary>
		/// Each Register attribute pairs a constant with its Java field name. The values are
		/// strings, not integers, so callers must compare them as strings.
		/// </summary>
		[global::Android.Runtime.Register ("ASSET_ADVERTISER")]
		public const string AssetAdvertiser = (string) "1004";
		[global::Android.Runtime.Register ("ASSET_ATTRIBUTION_ICON_IMAGE")]
		public const string AssetAttributionIconImage = (string) "1007";
		[global::Android.Runtime.Register ("ASSET_BODY")]
		public const string AssetBody = (string) "1002";
		[global::Android.Runtime.Register ("ASSET_CALL_TO_ACTION")]
		public const string AssetCallToAction = (string) "1003";
		[global::Android.Runtime.Register ("ASSET_HEADLINE")]
		public const string AssetHeadline = (string) "1001";
		[global::Android.Runtime.Register ("ASSET_IMAGE")]
		public const string AssetImage = (string) "1005";
		[global::Android.Runtime.Register ("ASSET_LOGO")]
		public const string AssetLogo = (string) "1006";
		[global::Android.Runtime.Register ("ASSET_MEDIA_VIDEO")]
		public const string AssetMediaVideo = (string) "1009";

		/// <summary>
		/// Used when a managed subclass is created from .NET. The base gets a zero handle, and if a
		/// handle is already attached afterwards, the Java object exists and nothing more is done.
		/// Otherwise StartCreateInstance creates the Java object for this runtime type, SetHandle
		/// takes ownership of its local reference, and FinishCreateInstance runs the Java ()V
		/// constructor. That order attaches the handle before the Java constructor runs.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe NativeContentAd () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Wraps a Java object that implements the listener so .NET code can call it. The runtime
		/// picks this type through the interface's Register attribute.
		/// </summary>
		[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/NativeContentAd$OnContentAdLoadedListener", DoNotGenerateAcw=true)]
		internal class IOnContentAdLoadedListenerInvoker : global::Java.Lang.Object, global::Android.Gms.Ads.Formats.NativeContentAd.IOnContentAdLoadedListener {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/NativeContentAd$OnContentAdLoadedListener", typeof (global::Android.Gms.Ads.Formats.NativeContentAd.IOnContentAdLoadedListenerInvoker));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// An instance field that hides the outer static class_ref. It holds a global reference
			/// to the wrapped object's actual runtime class, not the interface, and both
			/// ThresholdClass and GetMethodID use it.
			/// </summary>
			IntPtr class_ref;

			public static new global::Android.Gms.Ads.Formats.NativeContentAd.IOnContentAdLoadedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd.IOnContentAdLoadedListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor. A handle whose object does not implement the Java
			/// listener interface throws InvalidCastException before any peer is built.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.formats.NativeContentAd.OnContentAdLoadedListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference taken in the constructor, then zeroes it so a
			/// repeated Dispose skips the delete.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference that is only valid in the current JNI
			/// frame. It is promoted to a global reference that lives as long as this wrapper, and
			/// the local one is deleted at once.
			/// </summary>
			public IOnContentAdLoadedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr class_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (class_ref);
				JNIEnv.DeleteLocalRef (class_ref);
			}

			static Delegate cb_onContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_;
	#pragma warning disable 0169
			static Delegate GetOnContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_Handler ()
			{
				if (cb_onContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_ == null)
					cb_onContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_);
				return cb_onContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_;
			}

			/// <summary>
			/// Runs when Java invokes onContentAdLoaded on a listener backed by managed code. Both
			/// the listener and the ad are looked up without taking ownership of Java's references.
			/// </summary>
			static void n_OnContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_ (IntPtr jnienv, IntPtr native__this, IntPtr native_ad)
			{
				global::Android.Gms.Ads.Formats.NativeContentAd.IOnContentAdLoadedListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd.IOnContentAdLoadedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Gms.Ads.Formats.NativeContentAd ad = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeContentAd> (native_ad, JniHandleOwnership.DoNotTransfer);
				__this.OnContentAdLoaded (ad);
			}
	#pragma warning restore 0169

			/// <summary>
			/// Method ID cached per wrapper. Zero means it has not been looked up yet, so the first
			/// call pays for GetMethodID.
			/// </summary>
			IntPtr id_onContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_;
			public unsafe void OnContentAdLoaded (global::Android.Gms.Ads.Formats.NativeContentAd ad)
			{
				if (id_onContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_ == IntPtr.Zero)
					id_onContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_ = JNIEnv.GetMethodID (class_ref, "onContentAdLoaded", "(Lcom/google/android/gms/ads/formats/NativeContentAd;)V");
				// One stack-allocated JValue holds the single argument. A null ad is sent as a
				// zero handle, which Java receives as null.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (ad == null ? IntPtr.Zero : ((global::Java.Lang.Object) ad).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_, __args);
			}

		}

		/// <summary>
		/// Register's third argument names the invoker type, which the runtime uses to wrap Java
		/// objects that implement this interface.
		/// </summary>
		[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/NativeContentAd$OnContentAdLoadedListener", "", "Android.Gms.Ads.Formats.NativeContentAd/IOnContentAdLoadedListenerInvoker")]
		public interface IOnContentAdLoadedListener : global::Android.Runtime.IJavaObject {
			[global::Android.Runtime.Register ("onContentAdLoaded", "(Lcom/google/android/gms/ads/formats/NativeContentAd;)V", "GetOnContentAdLoaded_Lcom_google_android_gms_ads_formats_NativeContentAd_Handler:Android.Gms.Ads.Formats.NativeContentAd/IOnContentAdLoadedListenerInvoker, GooglePlayServices-v19.4.0-Android")]
			void OnContentAdLoaded (global::Android.Gms.Ads.Formats.NativeContentAd ad);
		}

		/// <summary>
		/// Carries the loaded ad to .NET event handlers, unchanged and possibly null.
		/// </summary>
		public class ContentAdLoadedEventArgs : global::System.EventArgs {
			global::Android.Gms.Ads.Formats.NativeContentAd ad;

			public ContentAdLoadedEventArgs (global::Android.Gms.Ads.Formats.NativeContentAd ad) : base ()
			{
				this.ad = ad;
			}

			public global::Android.Gms.Ads.Formats.NativeContentAd Ad {
				get { return ad; }
			}
		}

		/// <summary>
		/// Backed by a Java class under the mono/ package, so a .NET event handler can act as a
		/// Java listener. Java's onContentAdLoaded calls land in OnContentAdLoaded below.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/formats/NativeContentAd_OnContentAdLoadedListenerImplementor")]
		internal sealed class IOnContentAdLoadedListenerImplementor : global::Java.Lang.Object, global::Android.Gms.Ads.Formats.NativeContentAd.IOnContentAdLoadedListener {
			object sender;
			
			/// <summary>
			/// Creates the Java object first and takes over its local reference.
			/// FinishCreateInstance then runs its ()V constructor once this peer owns the handle.
			/// </summary>
			public IOnContentAdLoadedListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/formats/NativeContentAd_OnContentAdLoadedListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}
			
			/// <summary>
			/// A public delegate field, so handlers can be combined onto it or removed from it
			/// directly.
			/// </summary>
			public EventHandler<global::Android.Gms.Ads.Formats.NativeContentAd.ContentAdLoadedEventArgs> Handler;

			public void OnContentAdLoaded (global::Android.Gms.Ads.Formats.NativeContentAd ad)
			{
				// Copying to a local means a handler removed between the null check and the call
				// cannot cause a null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Android.Gms.Ads.Formats.NativeContentAd.ContentAdLoadedEventArgs (ad));
			}
			
			/// <summary>
			/// True once every handler has been removed. While Handler is null, OnContentAdLoaded
			/// does nothing.
			/// </summary>
			internal static bool __IsEmpty (global::Android.Gms.Ads.Formats.NativeContentAd.IOnContentAdLoadedListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
