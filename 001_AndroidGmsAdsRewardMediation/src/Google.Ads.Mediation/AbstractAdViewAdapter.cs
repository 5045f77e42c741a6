/*
 * Exposes a Java ad adapter class hierarchy to C# so calls can cross the JNI boundary in both
 * directions. Managed callers reach Java through the public virtual members, each of which looks
 * up a Java method by name and signature in a shared per-class member table and invokes it. Java
 * calls reach managed overrides through static n_ callbacks, each of which turns raw handles back
 * into managed objects and calls the virtual member. The callback delegates are built lazily, once
 * per member, by handler getters that the Register attributes name. An invoker type supplies the
 * one abstract member when Java hands back an instance with no managed subclass, and a sealed
 * subclass binds a second Java class that calls its own implementations directly.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Google.Ads.Mediation {
	/// <summary>
	/// Abstract base binding: each Java method has a managed virtual member for outbound calls plus
	/// a static handler getter and n_ callback that let a managed subclass override it, and
	/// DoNotGenerateAcw stops a Java wrapper class from being emitted for this type.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/ads/mediation/AbstractAdViewAdapter", DoNotGenerateAcw=true)]
	public abstract class AbstractAdViewAdapter : global::Java.Lang.Object, global::Android.Gms.Ads.Mediation.IOnImmersiveModeUpdatedListener, global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdAdapter {
		/// <summary>
		/// Cached callback delegates, one per overridable Java method; each stays null until its
		/// handler getter first runs and is then reused for every later registration.
		/// </summary>
		static Delegate cb_getBannerView;
		static Delegate cb_getInterstitialAdapterInfo;
		static Delegate cb_isInitialized;
		static Delegate cb_getAdUnitId_Landroid_os_Bundle_;
		static Delegate cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_;
		static Delegate cb_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_;
		static Delegate cb_onDestroy;
		static Delegate cb_onImmersiveModeUpdated_Z;
		static Delegate cb_onPause;
		static Delegate cb_onResume;
		static Delegate cb_showInterstitial;
		static Delegate cb_showVideo;
		static Delegate cb_zza_Landroid_os_Bundle_Landroid_os_Bundle_;
		/// <summary>
		/// Holds the constant carried over from the Java interface side, which the Register
		/// attribute maps to the Java field name so managed and Java code read the same key.
		/// </summary>
		public static class InterfaceConsts {
			
			[global::Android.Runtime.Register ("CUSTOM_EVENT_SERVER_PARAMETER_FIELD")]
			public const string CustomEventServerParameterField = (string) "parameter";
		}
		
		/// <summary>
		/// Bundle key under which the ad unit id is expected, mapped by Register to the Java field
		/// of that name.
		/// </summary>
		[global::Android.Runtime.Register ("AD_UNIT_ID_PARAMETER")]
		public const string AdUnitIdParameter = "pubid";
	
		/// <summary>
		/// Method and type lookup table for this Java class; every outbound call below resolves its
		/// method through it by the "name.signature" string in its __id constant, and subclasses
		/// keep their own table.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/google/ads/mediation/AbstractAdViewAdapter", typeof (AbstractAdViewAdapter));
	
		/// <summary>
		/// Raw JNI handle of the Java class, taken from the member table's peer type.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Returning this class's own table lets the InvokeVirtual* helpers tell whether the
		/// instance is exactly this type or a managed subclass, so that a subclass override calling
		/// base reaches the Java implementation instead of looping back through the n_ callback.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		
		/// <summary>
		/// ThresholdClass and ThresholdType give the runtime the Java class and managed type at
		/// which this binding's own dispatch applies; both come from the same member table.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	
		/// <summary>
		/// Wraps an existing Java object; transfer states whether the new wrapper takes over the
		/// given JNI reference or leaves it with the caller.
		/// </summary>
		protected AbstractAdViewAdapter (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
	
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public AbstractAdViewAdapter ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle at this point means the Java object already exists, as when Java
			// constructed it and activated this managed peer, so creating a second Java instance
			// must be skipped.
			if (Handle != IntPtr.Zero)
				return;
	
			try {
				// GetType() rather than this class is passed so that a managed subclass gets an
				// instance of its own Java class, whose overrides route back to its n_ callbacks.
				var __peer = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				// Ownership of the new local reference passes to this wrapper, which replaces it
				// with its own reference, so the caller must not delete it.
				SetHandle (__peer.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor only after the handle is set, so callbacks
				// raised during Java construction can already find this managed peer.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	
	
		/// <summary>
		/// Handler getters are found by the name given as the third Register argument, so renaming
		/// one breaks overriding of its Java method; each casts its n_ method to the marshaling
		/// delegate type whose letters give the JNI signature (PP_L: env and this in, object out).
		/// </summary>
		static Delegate GetGetBannerViewHandler ()
		{
			if (cb_getBannerView == null)
				cb_getBannerView = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBannerView);
			return cb_getBannerView;
		}
	
		/// <summary>
		/// Entered from Java on a managed override: DoNotTransfer leaves the incoming reference
		/// owned by Java while the existing managed peer is looked up, then the virtual property
		/// runs so any C# override answers.
		/// </summary>
		static IntPtr n_GetBannerView (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java needs its own local reference to the returned view; a null view goes back as a
			// zero handle.
			return JNIEnv.ToLocalJniHandle (__this.BannerView);
		}
	
		/// <summary>
		/// Abstract here, so a managed subclass must supply it; its Java counterpart is reached
		/// through the n_ callback and handler getter near the end of this class.
		/// </summary>
		[global::Android.Runtime.Register ("zza", "(Landroid/os/Bundle;Landroid/os/Bundle;)Landroid/os/Bundle;", "GetZza_Landroid_os_Bundle_Landroid_os_Bundle_Handler")]
		protected abstract global::Android.OS.Bundle Zza (global::Android.OS.Bundle p0, global::Android.OS.Bundle p1);
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='getBannerView' and count(parameter)=0]"
		public virtual unsafe global::Android.Views.View BannerView {
			[global::Android.Runtime.Register ("getBannerView", "()Landroid/view/View;", "GetGetBannerViewHandler")]
			get {
				const string __id = "getBannerView.()Landroid/view/View;";
			
				
				// Resolves getBannerView by its signature and calls it on the Java object,
				// virtually or nonvirtually depending on this instance's member table.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets the returned wrapper take over the local reference from
				// the call, so it is not leaked.
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetInterstitialAdapterInfoHandler ()
		{
			if (cb_getInterstitialAdapterInfo == null)
				cb_getInterstitialAdapterInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInterstitialAdapterInfo);
			return cb_getInterstitialAdapterInfo;
		}
	
		static IntPtr n_GetInterstitialAdapterInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InterstitialAdapterInfo);
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='getInterstitialAdapterInfo' and count(parameter)=0]"
		public virtual unsafe global::Android.OS.Bundle InterstitialAdapterInfo {
			[global::Android.Runtime.Register ("getInterstitialAdapterInfo", "()Landroid/os/Bundle;", "GetGetInterstitialAdapterInfoHandler")]
			get {
				const string __id = "getInterstitialAdapterInfo.()Landroid/os/Bundle;";
			
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// As with BannerView, the returned Bundle wrapper takes over the call's local
				// reference.
				return global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetIsInitializedHandler ()
		{
			if (cb_isInitialized == null)
				cb_isInitialized = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsInitialized);
			return cb_isInitialized;
		}
	
		/// <summary>
		/// A JNI boolean maps straight to bool, so no handle conversion is needed in either
		/// direction.
		/// </summary>
		static bool n_IsInitialized (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsInitialized;
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='isInitialized' and count(parameter)=0]"
		public virtual unsafe bool IsInitialized {
			[global::Android.Runtime.Register ("isInitialized", "()Z", "GetIsInitializedHandler")]
			get {
				const string __id = "isInitialized.()Z";
			
				
				// Primitive results come back by value, with no reference to release.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}
	
		static Delegate GetGetAdUnitId_Landroid_os_Bundle_Handler ()
		{
			if (cb_getAdUnitId_Landroid_os_Bundle_ == null)
				cb_getAdUnitId_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetAdUnitId_Landroid_os_Bundle_);
			return cb_getAdUnitId_Landroid_os_Bundle_;
		}
	
		/// <summary>
		/// The Bundle argument is wrapped without taking ownership, because the reference belongs
		/// to the Java caller for the duration of the callback.
		/// </summary>
		static IntPtr n_GetAdUnitId_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Java receives a fresh local Java string built from the managed result; Java, not
			// this method, owns that reference afterwards.
			IntPtr __ret = JNIEnv.NewString (__this.GetAdUnitId (p0));
			return __ret;
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='getAdUnitId' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[global::Android.Runtime.Register ("getAdUnitId", "(Landroid/os/Bundle;)Ljava/lang/String;", "GetGetAdUnitId_Landroid_os_Bundle_Handler")]
		public virtual unsafe string GetAdUnitId (global::Android.OS.Bundle p0)
		{
			const string __id = "getAdUnitId.(Landroid/os/Bundle;)Ljava/lang/String;";
		
			var __args = stackalloc JniArgumentValue [1];
			// A null Bundle is passed to Java as a zero handle, which JNI reads as Java null.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// Converts the returned Java string to a managed string and frees its local reference
			// through TransferLocalRef.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	
		static Delegate GetInitialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_Handler ()
		{
			if (cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_ == null)
				cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLLL_V) n_Initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_);
			return cb_initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_;
		}
	
		/// <summary>
		/// Reverse path for initialize with six object arguments (the PPLLLLLL_V delegate: env,
		/// this, six references, void), each wrapped without taking ownership before the managed
		/// Initialize runs.
		/// </summary>
		static void n_Initialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4, IntPtr native_p5)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Mediation.IMediationAdRequest p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (native_p1, JniHandleOwnership.DoNotTransfer);
			// The string is copied out of the Java string, leaving the caller's reference
			// untouched.
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener p3 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p4 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p4, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p5 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p5, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (p0, p1, p2, p3, p4, p5);
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='initialize' and count(parameter)=6 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.google.android.gms.ads.mediation.MediationAdRequest'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.google.android.gms.ads.reward.mediation.MediationRewardedVideoAdListener'] and parameter[5][@type='android.os.Bundle'] and parameter[6][@type='android.os.Bundle']]"
		[global::Android.Runtime.Register ("initialize", "(Landroid/content/Context;Lcom/google/android/gms/ads/mediation/MediationAdRequest;Ljava/lang/String;Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListener;Landroid/os/Bundle;Landroid/os/Bundle;)V", "GetInitialize_Landroid_content_Context_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Ljava_lang_String_Lcom_google_android_gms_ads_reward_mediation_MediationRewardedVideoAdListener_Landroid_os_Bundle_Landroid_os_Bundle_Handler")]
		public virtual unsafe void Initialize (global::Android.Content.Context p0, global::Android.Gms.Ads.Mediation.IMediationAdRequest p1, string p2, global::Android.Gms.Ads.Reward.Mediation.IMediationRewardedVideoAdListener p3, global::Android.OS.Bundle p4, global::Android.OS.Bundle p5)
		{
			const string __id = "initialize.(Landroid/content/Context;Lcom/google/android/gms/ads/mediation/MediationAdRequest;Ljava/lang/String;Lcom/google/android/gms/ads/reward/mediation/MediationRewardedVideoAdListener;Landroid/os/Bundle;Landroid/os/Bundle;)V";
			// Managed strings have no Java handle, so one is made here; for example p2 = "x"
			// becomes a new local reference that fills slot 2 of the six arguments.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// Argument slots follow the Java parameter order; for example a null p1 puts a
				// zero handle in slot 1 while the other five slots are filled as usual.
				var __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				__args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// The temporary Java string is deleted in finally so the local reference is
				// released even if the Java call throws.
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}
	
		static Delegate GetLoadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_Handler ()
		{
			if (cb_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_ == null)
				cb_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_LoadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_);
			return cb_loadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_;
		}
	
		/// <summary>
		/// Three object references come in (PPLLL_V), mapped in order to the request and the two
		/// Bundles before the managed LoadAd runs.
		/// </summary>
		static void n_LoadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.Mediation.IMediationAdRequest p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Mediation.IMediationAdRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p1 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p2 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.LoadAd (p0, p1, p2);
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='loadAd' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.ads.mediation.MediationAdRequest'] and parameter[2][@type='android.os.Bundle'] and parameter[3][@type='android.os.Bundle']]"
		[global::Android.Runtime.Register ("loadAd", "(Lcom/google/android/gms/ads/mediation/MediationAdRequest;Landroid/os/Bundle;Landroid/os/Bundle;)V", "GetLoadAd_Lcom_google_android_gms_ads_mediation_MediationAdRequest_Landroid_os_Bundle_Landroid_os_Bundle_Handler")]
		public virtual unsafe void LoadAd (global::Android.Gms.Ads.Mediation.IMediationAdRequest p0, global::Android.OS.Bundle p1, global::Android.OS.Bundle p2)
		{
			const string __id = "loadAd.(Lcom/google/android/gms/ads/mediation/MediationAdRequest;Landroid/os/Bundle;Landroid/os/Bundle;)V";
		
			// Three slots, one per Java parameter, with any null argument sent as a zero handle.
			var __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
	
		static Delegate GetOnDestroyHandler ()
		{
			if (cb_onDestroy == null)
				cb_onDestroy = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnDestroy);
			return cb_onDestroy;
		}
	
		/// <summary>
		/// No-argument void callback: it only needs the managed peer before calling the virtual
		/// OnDestroy.
		/// </summary>
		static void n_OnDestroy (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDestroy ();
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='onDestroy' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onDestroy", "()V", "GetOnDestroyHandler")]
		public virtual unsafe void OnDestroy ()
		{
			const string __id = "onDestroy.()V";
		
			// Passing null for the arguments fits the empty parameter list of the ()V signature.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	
		static Delegate GetOnImmersiveModeUpdated_ZHandler ()
		{
			if (cb_onImmersiveModeUpdated_Z == null)
				cb_onImmersiveModeUpdated_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnImmersiveModeUpdated_Z);
			return cb_onImmersiveModeUpdated_Z;
		}
	
		/// <summary>
		/// The boolean comes through unchanged from the JNI call (the PPZ_V delegate shape).
		/// </summary>
		static void n_OnImmersiveModeUpdated_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnImmersiveModeUpdated (p0);
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='onImmersiveModeUpdated' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("onImmersiveModeUpdated", "(Z)V", "GetOnImmersiveModeUpdated_ZHandler")]
		public virtual unsafe void OnImmersiveModeUpdated (bool p0)
		{
			const string __id = "onImmersiveModeUpdated.(Z)V";
		
			var __args = stackalloc JniArgumentValue [1];
			// Signature (Z)V takes one JNI boolean, stored directly in the single argument slot.
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
	
		static Delegate GetOnPauseHandler ()
		{
			if (cb_onPause == null)
				cb_onPause = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnPause);
			return cb_onPause;
		}
	
		static void n_OnPause (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same shape as the other lifecycle callbacks: look up the peer, then call the
			// overridable method.
			__this.OnPause ();
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='onPause' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onPause", "()V", "GetOnPauseHandler")]
		public virtual unsafe void OnPause ()
		{
			const string __id = "onPause.()V";
		
			// No arguments, no result; any Java exception from the call comes back through the
			// invoke helper.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	
		static Delegate GetOnResumeHandler ()
		{
			if (cb_onResume == null)
				cb_onResume = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnResume);
			return cb_onResume;
		}
	
		static void n_OnResume (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnResume ();
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='onResume' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onResume", "()V", "GetOnResumeHandler")]
		public virtual unsafe void OnResume ()
		{
			const string __id = "onResume.()V";
		
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	
		static Delegate GetShowInterstitialHandler ()
		{
			if (cb_showInterstitial == null)
				cb_showInterstitial = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowInterstitial);
			return cb_showInterstitial;
		}
	
		/// <summary>
		/// Reverse entry for showInterstitial; like the other void callbacks it returns nothing to
		/// Java.
		/// </summary>
		static void n_ShowInterstitial (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowInterstitial ();
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='showInterstitial' and count(parameter)=0]"
		[global::Android.Runtime.Register ("showInterstitial", "()V", "GetShowInterstitialHandler")]
		public virtual unsafe void ShowInterstitial ()
		{
			const string __id = "showInterstitial.()V";
		
			// Calls the Java showInterstitial, virtually or nonvirtually according to this
			// instance's member table as for the other outbound calls.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	
		static Delegate GetShowVideoHandler ()
		{
			if (cb_showVideo == null)
				cb_showVideo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowVideo);
			return cb_showVideo;
		}
	
		static void n_ShowVideo (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Routes a Java showVideo call to the managed ShowVideo, which may be a subclass
			// override.
			__this.ShowVideo ();
		}
	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='AbstractAdViewAdapter']/method[@name='showVideo' and count(parameter)=0]"
		[global::Android.Runtime.Register ("showVideo", "()V", "GetShowVideoHandler")]
		public virtual unsafe void ShowVideo ()
		{
			const string __id = "showVideo.()V";
		
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	
		/// <summary>
		/// Connector named in the Register attribute on the abstract Zza, which is how a managed
		/// implementation gets bound to the Java method.
		/// </summary>
		static Delegate GetZza_Landroid_os_Bundle_Landroid_os_Bundle_Handler ()
		{
			if (cb_zza_Landroid_os_Bundle_Landroid_os_Bundle_ == null)
				cb_zza_Landroid_os_Bundle_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_Zza_Landroid_os_Bundle_Landroid_os_Bundle_);
			return cb_zza_Landroid_os_Bundle_Landroid_os_Bundle_;
		}
	
		/// <summary>
		/// Both Bundles are wrapped without ownership; the result of the managed Zza is handed back
		/// as a new local reference, or a zero handle when it is null.
		/// </summary>
		static IntPtr n_Zza_Landroid_os_Bundle_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Google.Ads.Mediation.AbstractAdViewAdapter __this = global::Java.Lang.Object.GetObject<global::Google.Ads.Mediation.AbstractAdViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p1 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p1, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Zza (p0, p1));
			return __ret;
		}
	
	}
	
	[global::Android.Runtime.Register ("com/google/ads/mediation/AbstractAdViewAdapter", DoNotGenerateAcw=true)]
	internal class AbstractAdViewAdapterInvoker : AbstractAdViewAdapter {
	
		/// <summary>
		/// Built by the runtime around an existing handle; transfer says who owns that reference.
		/// </summary>
		public AbstractAdViewAdapterInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) {}
		
		/// <summary>
		/// Own member table for the same Java class, tied to the invoker type so calls made through
		/// it resolve against that type.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/google/ads/mediation/AbstractAdViewAdapter", typeof (AbstractAdViewAdapterInvoker));
		
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	
		
		[global::Android.Runtime.Register ("zza", "(Landroid/os/Bundle;Landroid/os/Bundle;)Landroid/os/Bundle;", "GetZza_Landroid_os_Bundle_Landroid_os_Bundle_Handler")]
		protected override unsafe global::Android.OS.Bundle Zza (global::Android.OS.Bundle p0, global::Android.OS.Bundle p1)
		{
			const string __id = "zza.(Landroid/os/Bundle;Landroid/os/Bundle;)Landroid/os/Bundle;";
		
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Dispatches to whatever concrete Java class the object really is, since the method is
			// abstract at this level.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			var __r = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// KeepAlive holds p0 and p1 until after the call, so their wrappers cannot be
			// collected, and their handles released, while Java still uses the raw handles.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			return __r;
		}
	
	}
	
	/// <summary>
	/// Sealed binding of a concrete Java subclass; it adds its own member table and direct calls
	/// for the two members it overrides, and nothing can derive from it in C#.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/ads/mediation/AdUrlAdapter", DoNotGenerateAcw=true)]
	public sealed class AdUrlAdapter : global::Google.Ads.Mediation.AbstractAdViewAdapter {
	
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/google/ads/mediation/AdUrlAdapter", typeof (AdUrlAdapter));
	
		/// <summary>
		/// new hides the base class_ref so this class reports its own Java class handle.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	
		/// <summary>
		/// Internal, so only this assembly wraps existing handles as this type.
		/// </summary>
		internal AdUrlAdapter (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
	
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public AdUrlAdapter ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the base constructor: skip creation when a Java object is already
			// attached.
			if (Handle != IntPtr.Zero)
				return;
	
			try {
				// For a sealed class GetType() is always AdUrlAdapter, so the Java class named in
				// _members is the one created.
				var __peer = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (__peer.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	
		
		/// <summary>
		/// The empty connector means Java calls to getAdUnitId are not routed back into managed
		/// code for this class.
		/// </summary>
		[global::Android.Runtime.Register ("getAdUnitId", "(Landroid/os/Bundle;)Ljava/lang/String;", "")]
		public override unsafe string GetAdUnitId (global::Android.OS.Bundle p0)
		{
			const string __id = "getAdUnitId.(Landroid/os/Bundle;)Ljava/lang/String;";
		
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// A nonvirtual call is enough because the class is sealed, so the Java AdUrlAdapter
			// implementation is always the target.
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
			var __r = JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// Keeps the Bundle wrapper alive until Java has finished with its handle.
			GC.KeepAlive (p0);
			return __r;
		}
	
		/// <summary>
		/// Likewise sealed with no connector: this override only forwards to the Java method of
		/// this class.
		/// </summary>
		[global::Android.Runtime.Register ("zza", "(Landroid/os/Bundle;Landroid/os/Bundle;)Landroid/os/Bundle;", "")]
		protected override unsafe global::Android.OS.Bundle Zza (global::Android.OS.Bundle p0, global::Android.OS.Bundle p1)
		{
			const string __id = "zza.(Landroid/os/Bundle;Landroid/os/Bundle;)Landroid/os/Bundle;";
		
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Calls this class's Java zza directly, taking over the returned local reference in
			// the next step.
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
			var __r = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// Both Bundle arguments stay reachable until the Java call has returned, keeping their
			// handles valid throughout.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			return __r;
		}
	
	}
}
