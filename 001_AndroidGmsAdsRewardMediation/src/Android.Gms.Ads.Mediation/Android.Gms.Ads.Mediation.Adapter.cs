/*
 * Exposes the Java mediation Adapter class to .NET as an abstract managed class, so that .NET code
 * can subclass it and Java can call into it, and so that an existing Java instance can be driven
 * from .NET. Calls from Java arrive through the static n_ methods. Handler methods create
 * delegates for them on first use and cache them in static fields. Each n_ method turns its raw
 * JNI handles into managed peers and forwards to the matching abstract or virtual member. Outgoing
 * calls go through the shared _members table, which finds a Java method by its name-and-signature
 * string. AdapterInvoker gives the abstract members bodies that call the Java object.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Mediation {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/Adapter", DoNotGenerateAcw=true)]
	public abstract class Adapter : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IMediationExtrasReceiver {
		/// <summary>
		/// Cached delegate for Java's getSDKVersionInfo, null until GetGetSDKVersionInfoHandler
		/// first runs, and then kept for the life of the process.
		/// </summary>
		static Delegate cb_getSDKVersionInfo;
#pragma warning disable 0169
		/// <summary>
		/// Nothing in C# calls this handler directly; it is reached only through the handler name
		/// given in the Register attribute on the SDKVersionInfo getter, and it hands back the
		/// delegate that Java's getSDKVersionInfo is bound to.
		/// </summary>
		static Delegate GetGetSDKVersionInfoHandler ()
		{
			// Creates the delegate only once and reuses it afterwards; the _JniMarshal_PP_L cast
			// must match n_GetSDKVersionInfo's shape of two pointer arguments and a pointer
			// result.
			if (cb_getSDKVersionInfo == null)
				cb_getSDKVersionInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSDKVersionInfo);
			return cb_getSDKVersionInfo;
		}

		/// <summary>
		/// Entry point when Java calls getSDKVersionInfo: it finds the managed peer for the Java
		/// object, reads the SDKVersionInfo property that a subclass overrides, and returns a new
		/// local JNI reference to the result for Java to receive.
		/// </summary>
		static IntPtr n_GetSDKVersionInfo (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves ownership of the incoming native__this reference with the JNI
			// caller, so the lookup neither takes nor frees it.
			global::Android.Gms.Ads.Mediation.Adapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.Adapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SDKVersionInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for Java's getVersionInfo, filled in lazily just like
		/// cb_getSDKVersionInfo.
		/// </summary>
		static Delegate cb_getVersionInfo;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the VersionInfo getter; creates the delegate on first
		/// request and returns the cached one after that.
		/// </summary>
		static Delegate GetGetVersionInfoHandler ()
		{
			if (cb_getVersionInfo == null)
				cb_getVersionInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetVersionInfo);
			return cb_getVersionInfo;
		}

		/// <summary>
		/// Java-to-managed bridge for getVersionInfo: it resolves the peer, reads VersionInfo and
		/// hands the value back to Java as a local reference.
		/// </summary>
		static IntPtr n_GetVersionInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Mediation.Adapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.Adapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.VersionInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for Java's three-argument initialize method, null until its handler
		/// first runs.
		/// </summary>
		static Delegate cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Initialize; the _JniMarshal_PPLLL_V shape matches
		/// env, this, three object references and no return value.
		/// </summary>
		static Delegate GetInitialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_Handler ()
		{
			if (cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_ == null)
				cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_Initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_);
			return cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_;
		}

		/// <summary>
		/// Java-to-managed bridge for initialize: it wraps each of the three incoming references
		/// and then calls the managed Initialize override.
		/// </summary>
		static void n_Initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Android.Gms.Ads.Mediation.Adapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.Adapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Context and callback are looked up as peers with DoNotTransfer, so the JNI caller
			// keeps ownership of these references.
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// The Java List is wrapped as a JavaList, which lets the managed override receive it
			// as an IList of MediationConfiguration.
			global::System.Collections.Generic.IList<global::Android.Gms.Ads.Mediation.MediationConfiguration> p2 = global::Android.Runtime.JavaList<global::Android.Gms.Ads.Mediation.MediationConfiguration>.FromJniHandle (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.Initialize (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// JNI handle of the Java class for Adapter, taken from _members; the new modifier hides
		/// the inherited class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Peer-member table bound to the Java class name and to typeof(Adapter); every outgoing
		/// call in this class looks up its Java method here through an __id string.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/mediation/Adapter", typeof (Adapter));

		/// <summary>
		/// Hands the base Java.Lang.Object this class's member table, so that calls made through
		/// the base resolve against the Adapter Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle of Adapter to the base class; AdapterInvoker does not
		/// override this, so it inherits this value.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports typeof(Adapter), the managed type bound into _members; AdapterInvoker overrides
		/// this to report its own type.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this peer takes over javaReference
		/// or leaves it with the caller.
		/// </summary>
		protected Adapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/method[@name='getSDKVersionInfo' and count(parameter)=0]"
		public abstract global::Android.Gms.Ads.Mediation.VersionInfo? SDKVersionInfo {
			// Binds Java's no-argument getSDKVersionInfo to this getter, with
			// GetGetSDKVersionInfoHandler supplying the delegate that Java calls.
			[Register ("getSDKVersionInfo", "()Lcom/google/android/gms/ads/mediation/VersionInfo;", "GetGetSDKVersionInfoHandler")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/method[@name='getVersionInfo' and count(parameter)=0]"
		public abstract global::Android.Gms.Ads.Mediation.VersionInfo? VersionInfo {
			// Binds Java's getVersionInfo to this getter, with GetGetVersionInfoHandler supplying
			// the delegate.
			[Register ("getVersionInfo", "()Lcom/google/android/gms/ads/mediation/VersionInfo;", "GetGetVersionInfoHandler")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/constructor[@name='Adapter' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Adapter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a handle is already set, the Java object exists and this peer is already
			// attached to it, so the constructor returns without creating a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			// Signature of the no-argument Java constructor that the instance is created with.
			const string __id = "()V";
			// Passes the runtime type rather than Adapter, so that the Java object is created for
			// the actual subclass being constructed.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// TransferLocalRef makes this peer take over the local reference returned by creation.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction only after SetHandle has linked the peer to the new Java
			// object.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/method[@name='initialize' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.google.android.gms.ads.mediation.InitializationCompleteCallback'] and parameter[3][@type='java.util.List&lt;com.google.android.gms.ads.mediation.MediationConfiguration&gt;']]"
		[Register ("initialize", "(Landroid/content/Context;Lcom/google/android/gms/ads/mediation/InitializationCompleteCallback;Ljava/util/List;)V", "GetInitialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_Handler")]
		public abstract void Initialize (global::Android.Content.Context? p0, global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback? p1, global::System.Collections.Generic.IList<global::Android.Gms.Ads.Mediation.MediationConfiguration?>? p2);

		/// <summary>
		/// Cached delegate for Java's loadBannerAd, created lazily by the handler below.
		/// </summary>
		static Delegate cb_loadBannerAd_Lcom_google_android_gms_ads_mediation_MediationBannerAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on LoadBannerAd; the _JniMarshal_PPLL_V shape matches
		/// env, this, two object references and no return value.
		/// </summary>
		static Delegate GetLoadBannerAd_Lcom_google_android_gms_ads_mediation_MediationBannerAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler ()
		{
			if (cb_loadBannerAd_Lcom_google_android_gms_ads_mediation_MediationBannerAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ == null)
				cb_loadBannerAd_Lcom_google_android_gms_ads_mediation_MediationBannerAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadBannerAd_Lcom_google_android_gms_ads_mediation_MediationBannerAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_);
			return cb_loadBannerAd_Lcom_google_android_gms_ads_mediation_MediationBannerAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
		}

		/// <summary>
		/// Java-to-managed bridge for loadBannerAd: it wraps the configuration and callback
		/// references and calls LoadBannerAd, which a subclass may override.
		/// </summary>
		static void n_LoadBannerAd_Lcom_google_android_gms_ads_mediation_MediationBannerAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Android.Gms.Ads.Mediation.Adapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.Adapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.MediationBannerAdConfiguration p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.MediationBannerAdConfiguration> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// Forwards to the virtual method, so an override in a managed subclass receives the
			// call.
			__this.LoadBannerAd (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/method[@name='loadBannerAd' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.mediation.MediationBannerAdConfiguration'] and parameter[2][@type='com.google.android.gms.ads.mediation.MediationAdLoadCallback']]"
		[Register ("loadBannerAd", "(Lcom/google/android/gms/ads/mediation/MediationBannerAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V", "GetLoadBannerAd_Lcom_google_android_gms_ads_mediation_MediationBannerAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler")]
		public virtual unsafe void LoadBannerAd (global::Android.Gms.Ads.Mediation.MediationBannerAdConfiguration? p0, global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback? p1)
		{
			// The __id is the Java method name, a dot, and its JNI signature; _members uses the
			// whole string to find the method.
			const string __id = "loadBannerAd.(Lcom/google/android/gms/ads/mediation/MediationBannerAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V";
			// Space on the stack for the two JNI arguments; it lasts only for this call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null argument becomes IntPtr.Zero, which Java receives as null.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The callback is cast to Java.Lang.Object to get its handle, so an implementation of
			// the callback interface that does not derive from Java.Lang.Object throws
			// InvalidCastException here.
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Invokes loadBannerAd on the Java object with the two handles; the call returns
			// nothing.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for Java's loadInterstitialAd, filled in on first use.
		/// </summary>
		static Delegate cb_loadInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationInterstitialAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on LoadInterstitialAd; it creates the delegate once and
		/// then returns the cached one.
		/// </summary>
		static Delegate GetLoadInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationInterstitialAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler ()
		{
			if (cb_loadInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationInterstitialAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ == null)
				cb_loadInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationInterstitialAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationInterstitialAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_);
			return cb_loadInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationInterstitialAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
		}

		/// <summary>
		/// Java-to-managed bridge for loadInterstitialAd: it takes the same steps as the banner
		/// bridge, with an interstitial configuration in place of the banner one.
		/// </summary>
		static void n_LoadInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationInterstitialAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Android.Gms.Ads.Mediation.Adapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.Adapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.MediationInterstitialAdConfiguration p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.MediationInterstitialAdConfiguration> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches virtually, so a managed override handles the call when there is one.
			__this.LoadInterstitialAd (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/method[@name='loadInterstitialAd' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.mediation.MediationInterstitialAdConfiguration'] and parameter[2][@type='com.google.android.gms.ads.mediation.MediationAdLoadCallback']]"
		[Register ("loadInterstitialAd", "(Lcom/google/android/gms/ads/mediation/MediationInterstitialAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V", "GetLoadInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationInterstitialAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler")]
		public virtual unsafe void LoadInterstitialAd (global::Android.Gms.Ads.Mediation.MediationInterstitialAdConfiguration? p0, global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback? p1)
		{
			// Method name plus JNI signature that identifies loadInterstitialAd in _members.
			const string __id = "loadInterstitialAd.(Lcom/google/android/gms/ads/mediation/MediationInterstitialAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// Null arguments reach Java as null handles, and non-null ones must derive from
			// Java.Lang.Object for the cast to succeed.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Invokes Java's loadInterstitialAd on this object and passes both handles.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for Java's loadNativeAd.
		/// </summary>
		static Delegate cb_loadNativeAd_Lcom_google_android_gms_ads_mediation_MediationNativeAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on LoadNativeAd; the delegate is built only on the first
		/// request.
		/// </summary>
		static Delegate GetLoadNativeAd_Lcom_google_android_gms_ads_mediation_MediationNativeAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler ()
		{
			if (cb_loadNativeAd_Lcom_google_android_gms_ads_mediation_MediationNativeAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ == null)
				cb_loadNativeAd_Lcom_google_android_gms_ads_mediation_MediationNativeAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadNativeAd_Lcom_google_android_gms_ads_mediation_MediationNativeAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_);
			return cb_loadNativeAd_Lcom_google_android_gms_ads_mediation_MediationNativeAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
		}

		/// <summary>
		/// Java-to-managed bridge for loadNativeAd: it wraps a native-ad configuration and the load
		/// callback, then calls the virtual LoadNativeAd.
		/// </summary>
		static void n_LoadNativeAd_Lcom_google_android_gms_ads_mediation_MediationNativeAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Android.Gms.Ads.Mediation.Adapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.Adapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.MediationNativeAdConfiguration p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.MediationNativeAdConfiguration> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.LoadNativeAd (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/method[@name='loadNativeAd' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.mediation.MediationNativeAdConfiguration'] and parameter[2][@type='com.google.android.gms.ads.mediation.MediationAdLoadCallback']]"
		[Register ("loadNativeAd", "(Lcom/google/android/gms/ads/mediation/MediationNativeAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V", "GetLoadNativeAd_Lcom_google_android_gms_ads_mediation_MediationNativeAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler")]
		public virtual unsafe void LoadNativeAd (global::Android.Gms.Ads.Mediation.MediationNativeAdConfiguration? p0, global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback? p1)
		{
			// Name-and-signature key that _members uses to locate loadNativeAd.
			const string __id = "loadNativeAd.(Lcom/google/android/gms/ads/mediation/MediationNativeAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// Each argument is passed by its handle, and null is passed as IntPtr.Zero.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Invokes Java's loadNativeAd on this object.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for Java's loadRewardedAd.
		/// </summary>
		static Delegate cb_loadRewardedAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on LoadRewardedAd; it creates the delegate once and
		/// returns the cached one after that.
		/// </summary>
		static Delegate GetLoadRewardedAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler ()
		{
			if (cb_loadRewardedAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ == null)
				cb_loadRewardedAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadRewardedAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_);
			return cb_loadRewardedAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
		}

		/// <summary>
		/// Java-to-managed bridge for loadRewardedAd: it wraps the rewarded configuration and the
		/// callback, then calls the virtual LoadRewardedAd.
		/// </summary>
		static void n_LoadRewardedAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Android.Gms.Ads.Mediation.Adapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.Adapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.MediationRewardedAdConfiguration p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.MediationRewardedAdConfiguration> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.LoadRewardedAd (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/method[@name='loadRewardedAd' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.mediation.MediationRewardedAdConfiguration'] and parameter[2][@type='com.google.android.gms.ads.mediation.MediationAdLoadCallback']]"
		[Register ("loadRewardedAd", "(Lcom/google/android/gms/ads/mediation/MediationRewardedAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V", "GetLoadRewardedAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler")]
		public virtual unsafe void LoadRewardedAd (global::Android.Gms.Ads.Mediation.MediationRewardedAdConfiguration? p0, global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback? p1)
		{
			// Key for loadRewardedAd; the rewarded-interstitial method below takes the same
			// parameter types, so only the method name in its key differs.
			const string __id = "loadRewardedAd.(Lcom/google/android/gms/ads/mediation/MediationRewardedAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// Null arguments become IntPtr.Zero; non-null ones are passed by their JNI handle.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Invokes Java's loadRewardedAd on this object.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for Java's loadRewardedInterstitialAd.
		/// </summary>
		static Delegate cb_loadRewardedInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on LoadRewardedInterstitialAd; the delegate is created
		/// on first use and then reused.
		/// </summary>
		static Delegate GetLoadRewardedInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler ()
		{
			if (cb_loadRewardedInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ == null)
				cb_loadRewardedInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadRewardedInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_);
			return cb_loadRewardedInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_;
		}

		/// <summary>
		/// Java-to-managed bridge for loadRewardedInterstitialAd; it receives a
		/// MediationRewardedAdConfiguration, the same type as loadRewardedAd, but forwards to a
		/// separate virtual method.
		/// </summary>
		static void n_LoadRewardedInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Android.Gms.Ads.Mediation.Adapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.Adapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.MediationRewardedAdConfiguration p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.MediationRewardedAdConfiguration> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// Keeps the rewarded-interstitial call apart from LoadRewardedAd, so a subclass can
			// handle the two differently.
			__this.LoadRewardedInterstitialAd (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.mediation']/class[@name='Adapter']/method[@name='loadRewardedInterstitialAd' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.mediation.MediationRewardedAdConfiguration'] and parameter[2][@type='com.google.android.gms.ads.mediation.MediationAdLoadCallback']]"
		[Register ("loadRewardedInterstitialAd", "(Lcom/google/android/gms/ads/mediation/MediationRewardedAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V", "GetLoadRewardedInterstitialAd_Lcom_google_android_gms_ads_mediation_MediationRewardedAdConfiguration_Lcom_google_android_gms_ads_mediation_MediationAdLoadCallback_Handler")]
		public virtual unsafe void LoadRewardedInterstitialAd (global::Android.Gms.Ads.Mediation.MediationRewardedAdConfiguration? p0, global::Android.Gms.Ads.Mediation.IMediationAdLoadCallback? p1)
		{
			// Its signature matches loadRewardedAd's; the name part is the only thing that makes
			// _members pick this Java method.
			const string __id = "loadRewardedInterstitialAd.(Lcom/google/android/gms/ads/mediation/MediationRewardedAdConfiguration;Lcom/google/android/gms/ads/mediation/MediationAdLoadCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// Null arguments are sent to Java as null handles.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Invokes Java's loadRewardedInterstitialAd on this object.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

	}

	/// <summary>
	/// Registered under the same Java class name as Adapter, so it stands for that Java class while
	/// being a concrete managed type.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/gms/ads/mediation/Adapter", DoNotGenerateAcw=true)]
	internal class AdapterInvoker : Adapter {

		/// <summary>
		/// Wraps an existing Java handle under the ownership rule that transfer gives, and passes
		/// both straight to Adapter's constructor.
		/// </summary>
		public AdapterInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Its own member table for the same Java class, keyed to typeof(AdapterInvoker) so that
		/// calls made through this type resolve separately from Adapter's table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/mediation/Adapter", typeof (AdapterInvoker));

		/// <summary>
		/// Makes the overrides below look up methods in AdapterInvoker's table rather than in
		/// Adapter's.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports AdapterInvoker as the managed type, while the Java class handle comes from
		/// Adapter's inherited ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Gives the abstract SDKVersionInfo a body that asks the Java object for the value.
		/// </summary>
		public override unsafe global::Android.Gms.Ads.Mediation.VersionInfo? SDKVersionInfo {
			[Register ("getSDKVersionInfo", "()Lcom/google/android/gms/ads/mediation/VersionInfo;", "GetGetSDKVersionInfoHandler")]
			get {
				// Name-and-signature key for Java's getSDKVersionInfo.
				const string __id = "getSDKVersionInfo.()Lcom/google/android/gms/ads/mediation/VersionInfo;";
				// Calls the Java getter with no arguments and receives an object reference.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// TransferLocalRef lets the returned peer take over the local reference, and the
				// property is declared nullable because Java may return null.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.VersionInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Gives the abstract VersionInfo a body that calls Java's getVersionInfo.
		/// </summary>
		public override unsafe global::Android.Gms.Ads.Mediation.VersionInfo? VersionInfo {
			[Register ("getVersionInfo", "()Lcom/google/android/gms/ads/mediation/VersionInfo;", "GetGetVersionInfoHandler")]
			get {
				const string __id = "getVersionInfo.()Lcom/google/android/gms/ads/mediation/VersionInfo;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Wraps the returned reference and takes it over, just like the SDKVersionInfo
				// getter.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.VersionInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Uses the same Register binding as the abstract Initialize, so that Java's initialize
		/// maps to this override.
		/// </summary>
		[Register ("initialize", "(Landroid/content/Context;Lcom/google/android/gms/ads/mediation/InitializationCompleteCallback;Ljava/util/List;)V", "GetInitialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_InitializationCompleteCallback_Ljava_util_List_Handler")]
		public override unsafe void Initialize (global::Android.Content.Context? p0, global::Android.Gms.Ads.Mediation.IInitializationCompleteCallback? p1, global::System.Collections.Generic.IList<global::Android.Gms.Ads.Mediation.MediationConfiguration?>? p2)
		{
			// Key for Java's three-argument initialize method.
			const string __id = "initialize.(Landroid/content/Context;Lcom/google/android/gms/ads/mediation/InitializationCompleteCallback;Ljava/util/List;)V";
			// Turns the managed list into a local JNI reference to a Java List; this reference is
			// owned here and released in the finally block.
			IntPtr native_p2 = global::Android.Runtime.JavaList<global::Android.Gms.Ads.Mediation.MediationConfiguration>.ToLocalJniHandle (p2);
			// The try makes sure the list reference is freed and the wrappers are kept alive even
			// if the Java call throws.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// The list goes in as the raw handle created above, not through the
				// Java.Lang.Object cast that the other two arguments use.
				__args [2] = new JniArgumentValue (native_p2);
				// Calls initialize on the Java object with context, callback and list.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Frees the local reference created for the list, so that repeated calls do not
				// pile up local references.
				JNIEnv.DeleteLocalRef (native_p2);
				// These KeepAlive calls keep the three managed objects reachable until the Java
				// call has returned, since only their raw handles were passed.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
				GC.KeepAlive (p2);
			}
		}

	}
}
