/*
 * Binds a Java abstract native-ad class to a managed abstract class, so that Java code can call
 * into managed subclasses and managed code can read the ad's headline, images, rating and other
 * fields. Each abstract member carries a Register attribute that names the Java method, its JNI
 * signature and a static handler getter. When natives are registered, the runtime calls that
 * getter, which lazily caches a delegate around an n_ method; the n_ method finds the managed peer
 * for the incoming JNI handle, forwards the call, and turns the result back into a JNI value. The
 * three listener setters are also exposed as .NET events, each backed by one implementor object
 * per setter that is held through a WeakReference. Nested invoker classes wrap Java listener
 * objects so managed code can call them, and nested implementor classes are Java-visible listeners
 * that raise managed events.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Android.Gms.Ads.Formats {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/UnifiedNativeAd", DoNotGenerateAcw=true)]
	public abstract partial class UnifiedNativeAd : global::Java.Lang.Object {

		/// <summary>
		/// Shared JNI member table for the Java class, keyed by its JNI name and this managed type.
		/// Every property below that needs the class handle or method lookups reads it, including
		/// the default constructor. Being static readonly, it is built once when the type
		/// initialises, before any instance can exist.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/UnifiedNativeAd", typeof (UnifiedNativeAd));

		/// <summary>
		/// Hides the inherited class_ref with this class's own JNI class handle. The handle belongs
		/// to _members, so callers must treat it as borrowed and never delete it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this table instead of the base one makes the base Java.Lang.Object machinery
		/// resolve methods and constructors against this Java class rather than java.lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the base class which Java class and managed type
		/// this binding covers. The runtime compares them with the actual type of an instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type recorded in _members, which is UnifiedNativeAd itself. It pairs with
		/// ThresholdClass above.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Activation constructor, used when an existing Java object must be wrapped instead of
		/// created. The transfer value decides whether this wrapper takes over the incoming
		/// reference, for example TransferLocalRef, or only borrows it, as with DoNotTransfer.
		/// </summary>
		protected UnifiedNativeAd (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/constructor[@name='UnifiedNativeAd' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe UnifiedNativeAd () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object already backs this instance, for example
			// because activation bound one. Creating a second Java object here would leave the
			// first unowned, so the constructor stops early.
			if (Handle != IntPtr.Zero)
				return;

			// Passing this.GetType() rather than typeof(UnifiedNativeAd) makes a managed subclass
			// create an instance of its own Java class through the no-argument "()V" constructor.
			// The abstract base class itself cannot be instantiated.
			global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// TransferLocalRef hands the new local reference to the wrapper, which keeps its own
			// reference and releases the local one. The reference must not be used or deleted by
			// anything else afterwards.
			SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
			// The create is split in two so that the handle is bound to this managed object
			// between allocating the Java instance and running its constructor. Java code that
			// calls back during construction can then find this peer.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);

		}

		/// <summary>
		/// Cached JNI callback for getAdChoicesInfo. It stays null until the runtime first asks for
		/// the handler and is then reused for every later registration.
		/// </summary>
		static Delegate cb_getAdChoicesInfo;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on AdChoicesInfo. The null check builds the delegate
		/// only once. JNINativeWrapper.CreateDelegate wraps n_GetAdChoicesInfo so that a managed
		/// exception is routed to the runtime's exception handling instead of unwinding through the
		/// JNI frame.
		/// </summary>
		static Delegate GetGetAdChoicesInfoHandler ()
		{
			if (cb_getAdChoicesInfo == null)
				cb_getAdChoicesInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAdChoicesInfo);
			return cb_getAdChoicesInfo;
		}

		/// <summary>
		/// Entry point that Java calls. The _JniMarshal_PP_L shape means the arguments are
		/// (JNIEnv*, this) and the result is an object reference. DoNotTransfer is used because
		/// Java still owns native__this. The managed result comes back as a new local handle that
		/// the returning JNI frame owns.
		/// </summary>
		static IntPtr n_GetAdChoicesInfo (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AdChoicesInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same lazy-cache pattern as cb_getAdChoicesInfo, here for getAdvertiser.
		/// </summary>
		static Delegate cb_getAdvertiser;
#pragma warning disable 0169
		static Delegate GetGetAdvertiserHandler ()
		{
			if (cb_getAdvertiser == null)
				cb_getAdvertiser = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAdvertiser);
			return cb_getAdvertiser;
		}

		/// <summary>
		/// String getters differ from object getters only in the final step. JNIEnv.NewString
		/// builds a java.lang.String local reference from the managed string, which matches the
		/// ()Ljava/lang/String; signature.
		/// </summary>
		static IntPtr n_GetAdvertiser (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Advertiser);
		}
#pragma warning restore 0169

		static Delegate cb_getBody;
#pragma warning disable 0169
		static Delegate GetGetBodyHandler ()
		{
			if (cb_getBody == null)
				cb_getBody = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBody);
			return cb_getBody;
		}

		/// <summary>
		/// Java-side getBody, forwarded to the Body property and returned as a new Java string.
		/// </summary>
		static IntPtr n_GetBody (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Body);
		}
#pragma warning restore 0169

		static Delegate cb_getCallToAction;
#pragma warning disable 0169
		static Delegate GetGetCallToActionHandler ()
		{
			if (cb_getCallToAction == null)
				cb_getCallToAction = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCallToAction);
			return cb_getCallToAction;
		}

		/// <summary>
		/// Java-side getCallToAction, forwarded to CallToAction and returned as a new Java string.
		/// </summary>
		static IntPtr n_GetCallToAction (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.CallToAction);
		}
#pragma warning restore 0169

		static Delegate cb_getExtras;
#pragma warning disable 0169
		static Delegate GetGetExtrasHandler ()
		{
			if (cb_getExtras == null)
				cb_getExtras = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExtras);
			return cb_getExtras;
		}

		/// <summary>
		/// The Bundle returned by Extras already has a Java peer, so it is passed back as a local
		/// handle rather than converted.
		/// </summary>
		static IntPtr n_GetExtras (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Extras);
		}
#pragma warning restore 0169

		static Delegate cb_getHeadline;
#pragma warning disable 0169
		static Delegate GetGetHeadlineHandler ()
		{
			if (cb_getHeadline == null)
				cb_getHeadline = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHeadline);
			return cb_getHeadline;
		}

		/// <summary>
		/// Java-side getHeadline, forwarded to Headline and returned as a new Java string.
		/// </summary>
		static IntPtr n_GetHeadline (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Headline);
		}
#pragma warning restore 0169

		static Delegate cb_getIcon;
#pragma warning disable 0169
		static Delegate GetGetIconHandler ()
		{
			if (cb_getIcon == null)
				cb_getIcon = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetIcon);
			return cb_getIcon;
		}

		/// <summary>
		/// Icon is a single NativeAd.Image object, returned as a local reference in the same way as
		/// AdChoicesInfo.
		/// </summary>
		static IntPtr n_GetIcon (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Icon);
		}
#pragma warning restore 0169

		static Delegate cb_getImages;
#pragma warning disable 0169
		static Delegate GetGetImagesHandler ()
		{
			if (cb_getImages == null)
				cb_getImages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetImages);
			return cb_getImages;
		}

		/// <summary>
		/// The signature promises a java.util.List. JavaList&lt;Image&gt;.ToLocalJniHandle turns
		/// the managed IList from Images into a handle of that kind.
		/// </summary>
		static IntPtr n_GetImages (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Android.Gms.Ads.Formats.NativeAd.Image>.ToLocalJniHandle (__this.Images);
		}
#pragma warning restore 0169

		/// <summary>
		/// This cache uses the _JniMarshal_PP_Z shape, which returns a JNI boolean instead of a
		/// reference.
		/// </summary>
		static Delegate cb_isCustomClickGestureEnabled;
#pragma warning disable 0169
		static Delegate GetIsCustomClickGestureEnabledHandler ()
		{
			if (cb_isCustomClickGestureEnabled == null)
				cb_isCustomClickGestureEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCustomClickGestureEnabled);
			return cb_isCustomClickGestureEnabled;
		}

		/// <summary>
		/// A primitive bool crosses JNI directly, so no handle conversion or local reference is
		/// involved.
		/// </summary>
		static bool n_IsCustomClickGestureEnabled (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCustomClickGestureEnabled;
		}
#pragma warning restore 0169

		static Delegate cb_isCustomMuteThisAdEnabled;
#pragma warning disable 0169
		static Delegate GetIsCustomMuteThisAdEnabledHandler ()
		{
			if (cb_isCustomMuteThisAdEnabled == null)
				cb_isCustomMuteThisAdEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCustomMuteThisAdEnabled);
			return cb_isCustomMuteThisAdEnabled;
		}

		/// <summary>
		/// Same boolean path as n_IsCustomClickGestureEnabled, forwarded to
		/// IsCustomMuteThisAdEnabled.
		/// </summary>
		static bool n_IsCustomMuteThisAdEnabled (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCustomMuteThisAdEnabled;
		}
#pragma warning restore 0169

		static Delegate cb_getMediaContent;
#pragma warning disable 0169
		static Delegate GetGetMediaContentHandler ()
		{
			if (cb_getMediaContent == null)
				cb_getMediaContent = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMediaContent);
			return cb_getMediaContent;
		}

		/// <summary>
		/// The result is typed as the IMediaContent interface. ToLocalJniHandle still accepts it
		/// because the value is a Java object wrapper.
		/// </summary>
		static IntPtr n_GetMediaContent (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MediaContent);
		}
#pragma warning restore 0169

		static Delegate cb_getMediationAdapterClassName;
#pragma warning disable 0169
		/// <summary>
		/// Marked Obsolete, but still registered, so Java calls to getMediationAdapterClassName
		/// keep reaching the managed property.
		/// </summary>
		[Obsolete]
		static Delegate GetGetMediationAdapterClassNameHandler ()
		{
			if (cb_getMediationAdapterClassName == null)
				cb_getMediationAdapterClassName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMediationAdapterClassName);
			return cb_getMediationAdapterClassName;
		}

		[Obsolete]
		static IntPtr n_GetMediationAdapterClassName (IntPtr jnienv, IntPtr native__this)
		{
		   // The callback is Obsolete as well, and it returns the adapter class name as a new Java
		   // string.
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.MediationAdapterClassName);
		}
#pragma warning restore 0169

		static Delegate cb_getMuteThisAdReasons;
#pragma warning disable 0169
		static Delegate GetGetMuteThisAdReasonsHandler ()
		{
			if (cb_getMuteThisAdReasons == null)
				cb_getMuteThisAdReasons = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMuteThisAdReasons);
			return cb_getMuteThisAdReasons;
		}

		/// <summary>
		/// Same list conversion as n_GetImages, but the element type is the IMuteThisAdReason
		/// interface.
		/// </summary>
		static IntPtr n_GetMuteThisAdReasons (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Android.Gms.Ads.IMuteThisAdReason>.ToLocalJniHandle (__this.MuteThisAdReasons);
		}
#pragma warning restore 0169

		static Delegate cb_getPrice;
#pragma warning disable 0169
		static Delegate GetGetPriceHandler ()
		{
			if (cb_getPrice == null)
				cb_getPrice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrice);
			return cb_getPrice;
		}

		/// <summary>
		/// Java-side getPrice, forwarded to Price and returned as a new Java string.
		/// </summary>
		static IntPtr n_GetPrice (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Price);
		}
#pragma warning restore 0169

		static Delegate cb_getResponseInfo;
#pragma warning disable 0169
		static Delegate GetGetResponseInfoHandler ()
		{
			if (cb_getResponseInfo == null)
				cb_getResponseInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResponseInfo);
			return cb_getResponseInfo;
		}

		/// <summary>
		/// ResponseInfo is returned as a local object reference.
		/// </summary>
		static IntPtr n_GetResponseInfo (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ResponseInfo);
		}
#pragma warning restore 0169

		static Delegate cb_getStarRating;
#pragma warning disable 0169
		static Delegate GetGetStarRatingHandler ()
		{
			if (cb_getStarRating == null)
				cb_getStarRating = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStarRating);
			return cb_getStarRating;
		}

		/// <summary>
		/// StarRating is a boxed Java.Lang.Double and not a C# double. It travels as an object
		/// reference matching ()Ljava/lang/Double;, not as a jdouble, so an implementation may also
		/// return null.
		/// </summary>
		static IntPtr n_GetStarRating (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.StarRating);
		}
#pragma warning restore 0169

		static Delegate cb_getStore;
#pragma warning disable 0169
		static Delegate GetGetStoreHandler ()
		{
			if (cb_getStore == null)
				cb_getStore = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStore);
			return cb_getStore;
		}

		/// <summary>
		/// Java-side getStore, forwarded to Store and returned as a new Java string.
		/// </summary>
		static IntPtr n_GetStore (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Store);
		}
#pragma warning restore 0169

		static Delegate cb_getVideoController;
#pragma warning disable 0169
		/// <summary>
		/// Obsolete like the adapter-name handler, and still registered so Java keeps reaching
		/// VideoController.
		/// </summary>
		[Obsolete]
		static Delegate GetGetVideoControllerHandler ()
		{
			if (cb_getVideoController == null)
				cb_getVideoController = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetVideoController);
			return cb_getVideoController;
		}

		[Obsolete]
		static IntPtr n_GetVideoController (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.VideoController);
		}
#pragma warning restore 0169

		/// <summary>
		/// Callbacks from here on use _JniMarshal_PP_V, which has no return value.
		/// </summary>
		static Delegate cb_cancelUnconfirmedClick;
#pragma warning disable 0169
		static Delegate GetCancelUnconfirmedClickHandler ()
		{
			if (cb_cancelUnconfirmedClick == null)
				cb_cancelUnconfirmedClick = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CancelUnconfirmedClick);
			return cb_cancelUnconfirmedClick;
		}

		/// <summary>
		/// Void methods only resolve the peer and call through, so there is nothing to convert on
		/// the way back.
		/// </summary>
		static void n_CancelUnconfirmedClick (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CancelUnconfirmedClick ();
		}
#pragma warning restore 0169

		static Delegate cb_destroy;
#pragma warning disable 0169
		static Delegate GetDestroyHandler ()
		{
			if (cb_destroy == null)
				cb_destroy = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Destroy);
			return cb_destroy;
		}

		/// <summary>
		/// Java-side destroy, forwarded to the managed Destroy override.
		/// </summary>
		static void n_Destroy (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Destroy ();
		}
#pragma warning restore 0169

		static Delegate cb_enableCustomClickGesture;
#pragma warning disable 0169
		static Delegate GetEnableCustomClickGestureHandler ()
		{
			if (cb_enableCustomClickGesture == null)
				cb_enableCustomClickGesture = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EnableCustomClickGesture);
			return cb_enableCustomClickGesture;
		}

		/// <summary>
		/// Java-side enableCustomClickGesture, forwarded to EnableCustomClickGesture.
		/// </summary>
		static void n_EnableCustomClickGesture (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableCustomClickGesture ();
		}
#pragma warning restore 0169

		/// <summary>
		/// _JniMarshal_PPL_V adds one object-reference argument to the (env, this) pair.
		/// </summary>
		static Delegate cb_muteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_;
#pragma warning disable 0169
		static Delegate GetMuteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_Handler ()
		{
			if (cb_muteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_ == null)
				cb_muteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_MuteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_);
			return cb_muteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_;
		}

		/// <summary>
		/// Both handles belong to Java, so each one is wrapped with DoNotTransfer. If the reason
		/// object has no managed peer yet, GetObject wraps it in a type able to call the Java
		/// interface.
		/// </summary>
		static void n_MuteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		   global::Android.Gms.Ads.IMuteThisAdReason p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IMuteThisAdReason> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.MuteThisAd (p0);
		}
#pragma warning restore 0169

		static Delegate cb_performClick_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetPerformClick_Landroid_os_Bundle_Handler ()
		{
			if (cb_performClick_Landroid_os_Bundle_ == null)
				cb_performClick_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PerformClick_Landroid_os_Bundle_);
			return cb_performClick_Landroid_os_Bundle_;
		}

		/// <summary>
		/// The Bundle argument is borrowed from Java and then passed to PerformClick.
		/// </summary>
		static void n_PerformClick_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		   global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PerformClick (p0);
		}
#pragma warning restore 0169

		static Delegate cb_recordCustomClickGesture;
#pragma warning disable 0169
		static Delegate GetRecordCustomClickGestureHandler ()
		{
			if (cb_recordCustomClickGesture == null)
				cb_recordCustomClickGesture = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RecordCustomClickGesture);
			return cb_recordCustomClickGesture;
		}

		/// <summary>
		/// Java-side recordCustomClickGesture, forwarded to RecordCustomClickGesture.
		/// </summary>
		static void n_RecordCustomClickGesture (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RecordCustomClickGesture ();
		}
#pragma warning restore 0169

		static Delegate cb_recordImpression_Landroid_os_Bundle_;
#pragma warning disable 0169
		/// <summary>
		/// This is the only callback that takes an argument and also returns a boolean, hence
		/// _JniMarshal_PPL_Z.
		/// </summary>
		static Delegate GetRecordImpression_Landroid_os_Bundle_Handler ()
		{
			if (cb_recordImpression_Landroid_os_Bundle_ == null)
				cb_recordImpression_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RecordImpression_Landroid_os_Bundle_);
			return cb_recordImpression_Landroid_os_Bundle_;
		}

		/// <summary>
		/// The Bundle is unwrapped, and the bool from RecordImpression is returned to Java as-is.
		/// </summary>
		static bool n_RecordImpression_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		   global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.RecordImpression (p0);
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_reportTouchEvent_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetReportTouchEvent_Landroid_os_Bundle_Handler ()
		{
			if (cb_reportTouchEvent_Landroid_os_Bundle_ == null)
				cb_reportTouchEvent_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ReportTouchEvent_Landroid_os_Bundle_);
			return cb_reportTouchEvent_Landroid_os_Bundle_;
		}

		/// <summary>
		/// Java-side reportTouchEvent. The Bundle argument is borrowed and passed to
		/// ReportTouchEvent.
		/// </summary>
		static void n_ReportTouchEvent_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		   global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ReportTouchEvent (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_;
#pragma warning disable 0169
		static Delegate GetSetMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_Handler ()
		{
			if (cb_setMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_ == null)
				cb_setMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_);
			return cb_setMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_;
		}

		/// <summary>
		/// Java passing a listener here calls the abstract setter directly. The MuteThisAdEvent
		/// wrapper below is not involved on this path.
		/// </summary>
		static void n_SetMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		   global::Android.Gms.Ads.IMuteThisAdListener p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IMuteThisAdListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetMuteThisAdListener (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_;
#pragma warning disable 0169
		static Delegate GetSetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_Handler ()
		{
			if (cb_setOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_ == null)
				cb_setOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_);
			return cb_setOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_;
		}

		/// <summary>
		/// The OnPaidEventListener from Java is wrapped and forwarded to SetOnPaidEventListener.
		/// </summary>
		static void n_SetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		   global::Android.Gms.Ads.IOnPaidEventListener p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IOnPaidEventListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnPaidEventListener (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_;
#pragma warning disable 0169
		static Delegate GetSetUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_Handler ()
		{
			if (cb_setUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_ == null)
				cb_setUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_);
			return cb_setUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_;
		}

		/// <summary>
		/// The nested-interface listener from Java is wrapped and forwarded to
		/// SetUnconfirmedClickListener.
		/// </summary>
		static void n_SetUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		   global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetUnconfirmedClickListener (p0);
		}
#pragma warning restore 0169

		static Delegate cb_zzjs;
#pragma warning disable 0169
		static Delegate GetZzjsHandler ()
		{
			if (cb_zzjs == null)
				cb_zzjs = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Zzjs);
			return cb_zzjs;
		}

		/// <summary>
		/// Zzjs is protected, but this static method sits inside the class, so it can still call it
		/// for Java.
		/// </summary>
		static IntPtr n_Zzjs (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Zzjs ());
		}
#pragma warning restore 0169

		static Delegate cb_zzjx;
#pragma warning disable 0169
		static Delegate GetZzjxHandler ()
		{
			if (cb_zzjx == null)
				cb_zzjx = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Zzjx);
			return cb_zzjx;
		}

		/// <summary>
		/// The result of the public Zzjx is returned as a local object reference.
		/// </summary>
		static IntPtr n_Zzjx (IntPtr jnienv, IntPtr native__this)
		{
		   UnifiedNativeAd __this = global::Java.Lang.Object.GetObject<UnifiedNativeAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Zzjx ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getAdChoicesInfo' and count(parameter)=0]"
		[Register ("getAdChoicesInfo", "()Lcom/google/android/gms/ads/formats/NativeAd$AdChoicesInfo;", "GetGetAdChoicesInfoHandler")]
		public abstract global::Android.Gms.Ads.Formats.NativeAd.AdChoicesInfo AdChoicesInfo { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getAdvertiser' and count(parameter)=0]"
		[Register ("getAdvertiser", "()Ljava/lang/String;", "GetGetAdvertiserHandler")]
		public abstract string Advertiser { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getBody' and count(parameter)=0]"
		[Register ("getBody", "()Ljava/lang/String;", "GetGetBodyHandler")]
		public abstract string Body { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getCallToAction' and count(parameter)=0]"
		[Register ("getCallToAction", "()Ljava/lang/String;", "GetGetCallToActionHandler")]
		public abstract string CallToAction { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getExtras' and count(parameter)=0]"
		[Register ("getExtras", "()Landroid/os/Bundle;", "GetGetExtrasHandler")]
		public abstract global::Android.OS.Bundle Extras { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getHeadline' and count(parameter)=0]"
		[Register ("getHeadline", "()Ljava/lang/String;", "GetGetHeadlineHandler")]
		public abstract string Headline { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getIcon' and count(parameter)=0]"
		[Register ("getIcon", "()Lcom/google/android/gms/ads/formats/NativeAd$Image;", "GetGetIconHandler")]
		public abstract global::Android.Gms.Ads.Formats.NativeAd.Image Icon { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getImages' and count(parameter)=0]"
		[Register ("getImages", "()Ljava/util/List;", "GetGetImagesHandler")]
		public abstract global::System.Collections.Generic.IList<global::Android.Gms.Ads.Formats.NativeAd.Image> Images { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='isCustomClickGestureEnabled' and count(parameter)=0]"
		[Register ("isCustomClickGestureEnabled", "()Z", "GetIsCustomClickGestureEnabledHandler")]
		public abstract bool IsCustomClickGestureEnabled { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='isCustomMuteThisAdEnabled' and count(parameter)=0]"
		[Register ("isCustomMuteThisAdEnabled", "()Z", "GetIsCustomMuteThisAdEnabledHandler")]
		public abstract bool IsCustomMuteThisAdEnabled { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getMediaContent' and count(parameter)=0]"
		[Register ("getMediaContent", "()Lcom/google/android/gms/ads/MediaContent;", "GetGetMediaContentHandler")]
		public abstract global::Android.Gms.Ads.IMediaContent MediaContent { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getMediationAdapterClassName' and count(parameter)=0]"
		[Register ("getMediationAdapterClassName", "()Ljava/lang/String;", "GetGetMediationAdapterClassNameHandler")]
		public abstract string MediationAdapterClassName { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getMuteThisAdReasons' and count(parameter)=0]"
		[Register ("getMuteThisAdReasons", "()Ljava/util/List;", "GetGetMuteThisAdReasonsHandler")]
		public abstract global::System.Collections.Generic.IList<global::Android.Gms.Ads.IMuteThisAdReason> MuteThisAdReasons { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getPrice' and count(parameter)=0]"
		[Register ("getPrice", "()Ljava/lang/String;", "GetGetPriceHandler")]
		public abstract string Price { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getResponseInfo' and count(parameter)=0]"
		[Register ("getResponseInfo", "()Lcom/google/android/gms/ads/ResponseInfo;", "GetGetResponseInfoHandler")]
		public abstract global::Android.Gms.Ads.ResponseInfo ResponseInfo { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getStarRating' and count(parameter)=0]"
		[Register ("getStarRating", "()Ljava/lang/Double;", "GetGetStarRatingHandler")]
		public abstract global::Java.Lang.Double StarRating { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getStore' and count(parameter)=0]"
		[Register ("getStore", "()Ljava/lang/String;", "GetGetStoreHandler")]
		public abstract string Store { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='getVideoController' and count(parameter)=0]"
		[Register ("getVideoController", "()Lcom/google/android/gms/ads/VideoController;", "GetGetVideoControllerHandler")]
		public abstract global::Android.Gms.Ads.VideoController VideoController { get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='cancelUnconfirmedClick' and count(parameter)=0]"
		[Register ("cancelUnconfirmedClick", "()V", "GetCancelUnconfirmedClickHandler")]
		public abstract void CancelUnconfirmedClick ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='destroy' and count(parameter)=0]"
		[Register ("destroy", "()V", "GetDestroyHandler")]
		public abstract void Destroy ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='enableCustomClickGesture' and count(parameter)=0]"
		[Register ("enableCustomClickGesture", "()V", "GetEnableCustomClickGestureHandler")]
		public abstract void EnableCustomClickGesture ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='muteThisAd' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.MuteThisAdReason']]"
		[Register ("muteThisAd", "(Lcom/google/android/gms/ads/MuteThisAdReason;)V", "GetMuteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_Handler")]
		public abstract void MuteThisAd (global::Android.Gms.Ads.IMuteThisAdReason p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='performClick' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("performClick", "(Landroid/os/Bundle;)V", "GetPerformClick_Landroid_os_Bundle_Handler")]
		public abstract void PerformClick (global::Android.OS.Bundle p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='recordCustomClickGesture' and count(parameter)=0]"
		[Register ("recordCustomClickGesture", "()V", "GetRecordCustomClickGestureHandler")]
		public abstract void RecordCustomClickGesture ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='recordImpression' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("recordImpression", "(Landroid/os/Bundle;)Z", "GetRecordImpression_Landroid_os_Bundle_Handler")]
		public abstract bool RecordImpression (global::Android.OS.Bundle p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='reportTouchEvent' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("reportTouchEvent", "(Landroid/os/Bundle;)V", "GetReportTouchEvent_Landroid_os_Bundle_Handler")]
		public abstract void ReportTouchEvent (global::Android.OS.Bundle p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='setMuteThisAdListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.MuteThisAdListener']]"
		[Register ("setMuteThisAdListener", "(Lcom/google/android/gms/ads/MuteThisAdListener;)V", "GetSetMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_Handler")]
		public abstract void SetMuteThisAdListener (global::Android.Gms.Ads.IMuteThisAdListener p0);

		/// <summary>
		/// Remembers the implementor created on the first subscription, so later add and remove
		/// calls reuse one Java listener instead of registering a new one each time. As a
		/// WeakReference, it does not keep that implementor alive by itself.
		/// </summary>
		WeakReference weak_implementor_SetMuteThisAdListener;
		/// <summary>
		/// Adding a handler makes EventHelper reuse the implementor from the weak reference or
		/// create one through __CreateIMuteThisAdListenerImplementor. It then passes that
		/// implementor to SetMuteThisAdListener and appends value to its Handler.
		/// </summary>
		public event EventHandler MuteThisAdEvent {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Android.Gms.Ads.IMuteThisAdListener, IMuteThisAdListenerImplementor>(
						ref weak_implementor_SetMuteThisAdListener,
						__CreateIMuteThisAdListenerImplementor,
						SetMuteThisAdListener,
						(__h)=> __h.Handler += value);
			}
			// Removing takes value out of Handler. Once __IsEmpty reports that no handlers remain,
			// the lambda calls SetMuteThisAdListener(null), so the ad stops calling a listener
			// that has nobody to notify.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Android.Gms.Ads.IMuteThisAdListener, IMuteThisAdListenerImplementor>(
						ref weak_implementor_SetMuteThisAdListener,
						IMuteThisAdListenerImplementor.__IsEmpty,
						__v => SetMuteThisAdListener (null),
						(__h)=> __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory given to EventHelper. It passes this ad to the implementor's constructor.
		/// </summary>
		IMuteThisAdListenerImplementor __CreateIMuteThisAdListenerImplementor ()
		{
			return new IMuteThisAdListenerImplementor (this);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='setOnPaidEventListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.OnPaidEventListener']]"
		[Register ("setOnPaidEventListener", "(Lcom/google/android/gms/ads/OnPaidEventListener;)V", "GetSetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_Handler")]
		public abstract void SetOnPaidEventListener (global::Android.Gms.Ads.IOnPaidEventListener p0);

		/// <summary>
		/// Weak slot for the paid-event implementor, following the same rules as
		/// weak_implementor_SetMuteThisAdListener.
		/// </summary>
		WeakReference weak_implementor_SetOnPaidEventListener;
		/// <summary>
		/// Subscribing installs one implementor through SetOnPaidEventListener. Each handler then
		/// receives PaidEventEventArgs.
		/// </summary>
		public event EventHandler<PaidEventEventArgs> PaidEvent {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Android.Gms.Ads.IOnPaidEventListener, IOnPaidEventListenerImplementor>(
						ref weak_implementor_SetOnPaidEventListener,
						__CreateIOnPaidEventListenerImplementor,
						SetOnPaidEventListener,
						(__h)=> __h.Handler += value);
			}
			// After the last handler is removed, the listener is cleared with
			// SetOnPaidEventListener(null).
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Android.Gms.Ads.IOnPaidEventListener, IOnPaidEventListenerImplementor>(
						ref weak_implementor_SetOnPaidEventListener,
						IOnPaidEventListenerImplementor.__IsEmpty,
						__v => SetOnPaidEventListener (null),
						(__h)=> __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory that EventHelper calls when no paid-event implementor is alive.
		/// </summary>
		IOnPaidEventListenerImplementor __CreateIOnPaidEventListenerImplementor ()
		{
			return new IOnPaidEventListenerImplementor (this);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='setUnconfirmedClickListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.formats.UnifiedNativeAd.UnconfirmedClickListener']]"
		[Register ("setUnconfirmedClickListener", "(Lcom/google/android/gms/ads/formats/UnifiedNativeAd$UnconfirmedClickListener;)V", "GetSetUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_Handler")]
		public abstract void SetUnconfirmedClickListener (global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener p0);

		/// <summary>
		/// Both unconfirmed-click events below share this single slot, so one implementor and one
		/// Java listener serve both of them.
		/// </summary>
		WeakReference weak_implementor_SetUnconfirmedClickListener;
		/// <summary>
		/// Attaches to OnUnconfirmedClickCancelledHandler on the shared implementor. The
		/// implementor is created and set on the ad only if none is alive yet.
		/// </summary>
		public event EventHandler UnconfirmedClickCancelled {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener, global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListenerImplementor>(
						ref weak_implementor_SetUnconfirmedClickListener,
						__CreateIUnconfirmedClickListenerImplementor,
						SetUnconfirmedClickListener,
						(__h)=> __h.OnUnconfirmedClickCancelledHandler += value);
			}
			// The listener is cleared only when both handler fields are null, as __IsEmpty at the
			// end of the file checks. For example, with one handler on each event, removing the
			// Cancelled handler leaves Received non-null, so the listener stays installed.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener, global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListenerImplementor>(
						ref weak_implementor_SetUnconfirmedClickListener,
						global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListenerImplementor.__IsEmpty,
						__v => SetUnconfirmedClickListener (null),
						(__h)=> __h.OnUnconfirmedClickCancelledHandler -= value);
			}
		}

		/// <summary>
		/// This event feeds OnUnconfirmedClickReceivedHandler on the same implementor that
		/// UnconfirmedClickCancelled uses.
		/// </summary>
		public event EventHandler<UnconfirmedClickReceivedEventArgs> UnconfirmedClickReceived {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener, global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListenerImplementor>(
						ref weak_implementor_SetUnconfirmedClickListener,
						__CreateIUnconfirmedClickListenerImplementor,
						SetUnconfirmedClickListener,
						(__h)=> __h.OnUnconfirmedClickReceivedHandler += value);
			}
			// Removing this handler also clears the Java listener only when the Cancelled handler
			// is absent as well.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener, global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListenerImplementor>(
						ref weak_implementor_SetUnconfirmedClickListener,
						global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListenerImplementor.__IsEmpty,
						__v => SetUnconfirmedClickListener (null),
						(__h)=> __h.OnUnconfirmedClickReceivedHandler -= value);
			}
		}

		/// <summary>
		/// The implementor constructor stores this ad as sender, which every unconfirmed-click
		/// handler then receives as its sender argument.
		/// </summary>
		global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListenerImplementor __CreateIUnconfirmedClickListenerImplementor ()
		{
			return new global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListenerImplementor (this);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='zzjs' and count(parameter)=0]"
		[Register ("zzjs", "()Ljava/lang/Object;", "GetZzjsHandler")]
		protected abstract global::Java.Lang.Object Zzjs ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/method[@name='zzjx' and count(parameter)=0]"
		[Register ("zzjx", "()Ljava/lang/Object;", "GetZzjxHandler")]
		public abstract global::Java.Lang.Object Zzjx ();

		/// <summary>
		/// Invoker that wraps a Java object implementing the ad-loaded listener interface, so
		/// managed code can call it. DoNotGenerateAcw is set because the Java type already exists,
		/// so no Java wrapper class is produced for it.
		/// </summary>
		[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/UnifiedNativeAd$OnUnifiedNativeAdLoadedListener", DoNotGenerateAcw=true)]
		internal class IOnUnifiedNativeAdLoadedListenerInvoker : global::Java.Lang.Object, IOnUnifiedNativeAdLoadedListener {

			/// <summary>
			/// JNI member table for the listener interface itself, separate from the outer class's
			/// table.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/UnifiedNativeAd$OnUnifiedNativeAdLoadedListener", typeof (IOnUnifiedNativeAdLoadedListenerInvoker));

			/// <summary>
			/// Class handle of the interface, used only by Validate for the instance check.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Unlike the outer class, this returns class_ref, which is the concrete Java class of
			/// the wrapped object, and not the interface class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's runtime class. This invoker owns it, looks
			/// up method IDs on it, and releases it in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed peer for a handle, typed as the interface. Ownership follows the
			/// transfer value the caller gives.
			/// </summary>
			public static IOnUnifiedNativeAdLoadedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnUnifiedNativeAdLoadedListener> (handle, transfer);
			}

			/// <summary>
			/// Runs as the argument to the base constructor, so a handle whose object does not
			/// implement the interface throws InvalidCastException before the base wrapper is built
			/// around it.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.formats.UnifiedNativeAd.OnUnifiedNativeAdLoadedListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference once and then zeroes it. A repeated Dispose
			/// therefore finds IntPtr.Zero and skips the delete before the base class cleans up the
			/// object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference, which is only valid until the current
			/// native frame ends. It is promoted to a global reference for class_ref and then
			/// deleted, so it does not take up a local-reference slot.
			/// </summary>
			public IOnUnifiedNativeAdLoadedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached callback for the case where Java calls onUnifiedNativeAdLoaded on an object
			/// whose managed side implements the interface. The Register attribute on the interface
			/// names this handler.
			/// </summary>
			static Delegate cb_onUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_;
#pragma warning disable 0169
			static Delegate GetOnUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_Handler ()
			{
				if (cb_onUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_ == null)
					cb_onUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_);
				return cb_onUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_;
			}

			/// <summary>
			/// Resolves the receiver as the interface and the ad argument as a UnifiedNativeAd,
			/// both borrowed, and then dispatches to the managed implementation.
			/// </summary>
			static void n_OnUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Android.Gms.Ads.Formats.UnifiedNativeAd.IOnUnifiedNativeAdLoadedListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.UnifiedNativeAd.IOnUnifiedNativeAdLoadedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Gms.Ads.Formats.UnifiedNativeAd p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.UnifiedNativeAd> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnUnifiedNativeAdLoaded (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// The method ID is cached per invoker instance and looked up lazily on class_ref, so
			/// it matches the concrete class of this wrapped object.
			/// </summary>
			IntPtr id_onUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_;
			public unsafe void OnUnifiedNativeAdLoaded (global::Android.Gms.Ads.Formats.UnifiedNativeAd p0)
			{
				if (id_onUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_ == IntPtr.Zero)
					id_onUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_ = JNIEnv.GetMethodID (class_ref, "onUnifiedNativeAdLoaded", "(Lcom/google/android/gms/ads/formats/UnifiedNativeAd;)V");
				// One JValue on the stack for the single argument. A null ad becomes IntPtr.Zero,
				// which Java receives as null.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// A regular virtual call on the wrapped object. Whatever implementation that Java
				// object has receives the ad.
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_, __args);
			}

		}

		public partial class UnifiedNativeAdLoadedEventArgs : global::System.EventArgs {

			/// <summary>
			/// Event data for the ad-loaded listener. It carries the loaded ad exactly as the
			/// listener received it.
			/// </summary>
			public UnifiedNativeAdLoadedEventArgs (global::Android.Gms.Ads.Formats.UnifiedNativeAd p0)
			{
				this.p0 = p0;
			}

			/// <summary>
			/// Backing field for P0, set once in the constructor and never changed afterwards.
			/// </summary>
			global::Android.Gms.Ads.Formats.UnifiedNativeAd p0;
			public global::Android.Gms.Ads.Formats.UnifiedNativeAd P0 {
				get { return p0; }
			}
		}

		[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/formats/UnifiedNativeAd_OnUnifiedNativeAdLoadedListenerImplementor")]
		internal sealed partial class IOnUnifiedNativeAdLoadedListenerImplementor : global::Java.Lang.Object, IOnUnifiedNativeAdLoadedListener {

			/// <summary>
			/// Object passed as sender to every handler. It is whatever the creator supplied and is
			/// never checked.
			/// </summary>
			object sender;

			/// <summary>
			/// Creates a Java instance of a companion listener class whose methods forward into
			/// this managed object. The local reference from StartCreateInstance goes to the base
			/// constructor with TransferLocalRef.
			/// </summary>
			public IOnUnifiedNativeAdLoadedListenerImplementor (object sender) : base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/formats/UnifiedNativeAd_OnUnifiedNativeAdLoadedListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// Runs the Java no-argument constructor now that the base constructor has bound
				// the handle to this object.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0649
			/// <summary>
			/// Public multicast field that EventHelper appends to and removes from. While it is
			/// null, __IsEmpty reports true and calls raise nothing.
			/// </summary>
			public EventHandler<global::Android.Gms.Ads.Formats.UnifiedNativeAd.UnifiedNativeAdLoadedEventArgs> Handler;
#pragma warning restore 0649

			/// <summary>
			/// Copying Handler into a local first means that a handler removed on another thread
			/// between the null check and the call cannot cause a call through null.
			/// </summary>
			public void OnUnifiedNativeAdLoaded (global::Android.Gms.Ads.Formats.UnifiedNativeAd p0)
			{
				EventHandler<global::Android.Gms.Ads.Formats.UnifiedNativeAd.UnifiedNativeAdLoadedEventArgs> __h = Handler;
				if (__h != null)
					__h (sender, new global::Android.Gms.Ads.Formats.UnifiedNativeAd.UnifiedNativeAdLoadedEventArgs (p0));
			}

			/// <summary>
			/// Used by the event-removal logic to decide when the listener can be detached. Here a
			/// single handler field decides it.
			/// </summary>
			internal static bool __IsEmpty (IOnUnifiedNativeAdLoadedListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// Invoker for the unconfirmed-click listener. It has the same structure as the ad-loaded
		/// invoker but wraps two Java methods.
		/// </summary>
		[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/UnifiedNativeAd$UnconfirmedClickListener", DoNotGenerateAcw=true)]
		internal class IUnconfirmedClickListenerInvoker : global::Java.Lang.Object, IUnconfirmedClickListener {

			/// <summary>
			/// JNI member table for the UnconfirmedClickListener interface.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/UnifiedNativeAd$UnconfirmedClickListener", typeof (IUnconfirmedClickListenerInvoker));

			/// <summary>
			/// Interface class handle that Validate uses for its instance check.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Returns the concrete class of the wrapped object, stored in class_ref.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference that this invoker owns and releases in Dispose. Method IDs are
			/// looked up on it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed peer for a handle, typed as IUnconfirmedClickListener.
			/// </summary>
			public static IUnconfirmedClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IUnconfirmedClickListener> (handle, transfer);
			}

			/// <summary>
			/// Rejects handles whose object does not implement UnconfirmedClickListener, before the
			/// base constructor runs.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.ads.formats.UnifiedNativeAd.UnconfirmedClickListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference at most once and then lets the base class
			/// dispose the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Promotes the object's class to a global reference for class_ref and frees the
			/// temporary local one.
			/// </summary>
			public IUnconfirmedClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached callback used when Java calls onUnconfirmedClickCancelled on a managed
			/// implementation of the interface.
			/// </summary>
			static Delegate cb_onUnconfirmedClickCancelled;
#pragma warning disable 0169
			static Delegate GetOnUnconfirmedClickCancelledHandler ()
			{
				if (cb_onUnconfirmedClickCancelled == null)
					cb_onUnconfirmedClickCancelled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnUnconfirmedClickCancelled);
				return cb_onUnconfirmedClickCancelled;
			}

			/// <summary>
			/// No arguments to convert. The call just resolves the borrowed receiver and forwards
			/// to it.
			/// </summary>
			static void n_OnUnconfirmedClickCancelled (IntPtr jnienv, IntPtr native__this)
			{
				global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnUnconfirmedClickCancelled ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onUnconfirmedClickCancelled, looked up on the first call and reused
			/// afterwards.
			/// </summary>
			IntPtr id_onUnconfirmedClickCancelled;
			/// <summary>
			/// With no arguments, this overload of CallVoidMethod needs no JValue buffer.
			/// </summary>
			public void OnUnconfirmedClickCancelled ()
			{
				if (id_onUnconfirmedClickCancelled == IntPtr.Zero)
					id_onUnconfirmedClickCancelled = JNIEnv.GetMethodID (class_ref, "onUnconfirmedClickCancelled", "()V");
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onUnconfirmedClickCancelled);
			}

			/// <summary>
			/// Cached callback for the one-string-argument method. It uses the PPL_V shape.
			/// </summary>
			static Delegate cb_onUnconfirmedClickReceived_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetOnUnconfirmedClickReceived_Ljava_lang_String_Handler ()
			{
				if (cb_onUnconfirmedClickReceived_Ljava_lang_String_ == null)
					cb_onUnconfirmedClickReceived_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUnconfirmedClickReceived_Ljava_lang_String_);
				return cb_onUnconfirmedClickReceived_Ljava_lang_String_;
			}

			/// <summary>
			/// JNIEnv.GetString copies the Java string into a managed string. DoNotTransfer leaves
			/// the reference to the caller, so Java still owns it.
			/// </summary>
			static void n_OnUnconfirmedClickReceived_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnUnconfirmedClickReceived (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onUnconfirmedClickReceived, cached once per invoker instance.
			/// </summary>
			IntPtr id_onUnconfirmedClickReceived_Ljava_lang_String_;
			public unsafe void OnUnconfirmedClickReceived (string p0)
			{
				if (id_onUnconfirmedClickReceived_Ljava_lang_String_ == IntPtr.Zero)
					id_onUnconfirmedClickReceived_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onUnconfirmedClickReceived", "(Ljava/lang/String;)V");
				// NewString creates a local reference that only this method owns.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onUnconfirmedClickReceived_Ljava_lang_String_, __args);
				// The local string reference is deleted right after the call. Otherwise repeated
				// calls from a long-lived native frame would keep piling up local references.
				JNIEnv.DeleteLocalRef (native_p0);
			}

		}

		public partial class UnconfirmedClickReceivedEventArgs : global::System.EventArgs {

			/// <summary>
			/// Event data for a received unconfirmed click. It carries the string argument
			/// unchanged.
			/// </summary>
			public UnconfirmedClickReceivedEventArgs (string p0)
			{
				this.p0 = p0;
			}

			/// <summary>
			/// Backing field for P0. It is set only in the constructor.
			/// </summary>
			string p0;
			public string P0 {
				get { return p0; }
			}
		}

		[global::Android.Runtime.Register ("mono/com/google/android/gms/ads/formats/UnifiedNativeAd_UnconfirmedClickListenerImplementor")]
		internal sealed partial class IUnconfirmedClickListenerImplementor : global::Java.Lang.Object, IUnconfirmedClickListener {

			/// <summary>
			/// Object passed as sender to both handlers.
			/// __CreateIUnconfirmedClickListenerImplementor passes the owning ad here.
			/// </summary>
			object sender;

			/// <summary>
			/// Creates an instance of the Java companion class that forwards both listener methods
			/// into this object, then takes over its local reference.
			/// </summary>
			public IUnconfirmedClickListenerImplementor (object sender) : base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/android/gms/ads/formats/UnifiedNativeAd_UnconfirmedClickListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// Calls the Java constructor after the handle is bound, then records the sender.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0649
			/// <summary>
			/// Backs the UnconfirmedClickCancelled event. EventHelper edits this field.
			/// </summary>
			public EventHandler OnUnconfirmedClickCancelledHandler;
#pragma warning restore 0649

			/// <summary>
			/// Copies the handler into a local before testing it. Each raise creates a fresh, empty
			/// EventArgs.
			/// </summary>
			public void OnUnconfirmedClickCancelled ()
			{
				EventHandler __h = OnUnconfirmedClickCancelledHandler;
				if (__h != null)
					__h (sender, new EventArgs ());
			}

#pragma warning disable 0649
			/// <summary>
			/// Backs the UnconfirmedClickReceived event. EventHelper edits this field.
			/// </summary>
			public EventHandler<global::Android.Gms.Ads.Formats.UnifiedNativeAd.UnconfirmedClickReceivedEventArgs> OnUnconfirmedClickReceivedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Wraps the Java string in UnconfirmedClickReceivedEventArgs and raises the event only
			/// if a handler is present.
			/// </summary>
			public void OnUnconfirmedClickReceived (string p0)
			{
				EventHandler<global::Android.Gms.Ads.Formats.UnifiedNativeAd.UnconfirmedClickReceivedEventArgs> __h = OnUnconfirmedClickReceivedHandler;
				if (__h != null)
					__h (sender, new global::Android.Gms.Ads.Formats.UnifiedNativeAd.UnconfirmedClickReceivedEventArgs (p0));
			}

			/// <summary>
			/// The implementor counts as empty only when neither event has a handler, which is why
			/// removing one of the two events alone never clears the listener on the ad.
			/// </summary>
			internal static bool __IsEmpty (IUnconfirmedClickListenerImplementor value)
			{
				return value.OnUnconfirmedClickCancelledHandler == null && value.OnUnconfirmedClickReceivedHandler == null;
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/interface[@name='OnUnifiedNativeAdLoadedListener']"
		[Register ("com/google/android/gms/ads/formats/UnifiedNativeAd$OnUnifiedNativeAdLoadedListener", "", "Android.Gms.Ads.Formats.UnifiedNativeAd/IOnUnifiedNativeAdLoadedListenerInvoker")]
		public partial interface IOnUnifiedNativeAdLoadedListener : IJavaObject {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/interface[@name='OnUnifiedNativeAdLoadedListener']/method[@name='onUnifiedNativeAdLoaded' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.formats.UnifiedNativeAd']]"
			[Register ("onUnifiedNativeAdLoaded", "(Lcom/google/android/gms/ads/formats/UnifiedNativeAd;)V", "GetOnUnifiedNativeAdLoaded_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_Handler:Android.Gms.Ads.Formats.UnifiedNativeAd/IOnUnifiedNativeAdLoadedListenerInvoker, GooglePlayServices-v19.4.0-Android")]
			void OnUnifiedNativeAdLoaded (global::Android.Gms.Ads.Formats.UnifiedNativeAd p0);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/interface[@name='UnconfirmedClickListener']"
		[Register ("com/google/android/gms/ads/formats/UnifiedNativeAd$UnconfirmedClickListener", "", "Android.Gms.Ads.Formats.UnifiedNativeAd/IUnconfirmedClickListenerInvoker")]
		public partial interface IUnconfirmedClickListener : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/interface[@name='UnconfirmedClickListener']/method[@name='onUnconfirmedClickCancelled' and count(parameter)=0]"
			[Register ("onUnconfirmedClickCancelled", "()V", "GetOnUnconfirmedClickCancelledHandler:Android.Gms.Ads.Formats.UnifiedNativeAd/IUnconfirmedClickListenerInvoker, GooglePlayServices-v19.4.0-Android")]
			void OnUnconfirmedClickCancelled ();

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='UnifiedNativeAd']/interface[@name='UnconfirmedClickListener']/method[@name='onUnconfirmedClickReceived' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("onUnconfirmedClickReceived", "(Ljava/lang/String;)V", "GetOnUnconfirmedClickReceived_Ljava_lang_String_Handler:Android.Gms.Ads.Formats.UnifiedNativeAd/IUnconfirmedClickListenerInvoker, GooglePlayServices-v19.4.0-Android")]
			void OnUnconfirmedClickReceived (string p0);
		}
	}
}
