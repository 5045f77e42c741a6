using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/BaseAdView", DoNotGenerateAcw=true)]
	public abstract class BaseAdView : global::Android.Views.ViewGroup {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/BaseAdView", typeof (BaseAdView));

		internal static new IntPtr class_ref {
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

		protected BaseAdView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_getAdListener;
#pragma warning disable 0169
		static Delegate GetGetAdListenerHandler ()
		{
			if (cb_getAdListener == null)
				cb_getAdListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAdListener);
			return cb_getAdListener;
		}

		static IntPtr n_GetAdListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AdListener);
		}
#pragma warning restore 0169

		static Delegate cb_setAdListener_Lcom_google_android_gms_ads_AdListener_;
#pragma warning disable 0169
		static Delegate GetSetAdListener_Lcom_google_android_gms_ads_AdListener_Handler ()
		{
			if (cb_setAdListener_Lcom_google_android_gms_ads_AdListener_ == null)
				cb_setAdListener_Lcom_google_android_gms_ads_AdListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAdListener_Lcom_google_android_gms_ads_AdListener_);
			return cb_setAdListener_Lcom_google_android_gms_ads_AdListener_;
		}

		static void n_SetAdListener_Lcom_google_android_gms_ads_AdListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.AdListener value = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (native_value, JniHandleOwnership.DoNotTransfer);
			__this.AdListener = value;
		}
#pragma warning restore 0169

		public virtual unsafe global::Android.Gms.Ads.AdListener AdListener {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='getAdListener' and count(parameter)=0]"
			[Register ("getAdListener", "()Lcom/google/android/gms/ads/AdListener;", "GetGetAdListenerHandler")]
			get {
				const string __id = "getAdListener.()Lcom/google/android/gms/ads/AdListener;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='setAdListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdListener']]"
			[Register ("setAdListener", "(Lcom/google/android/gms/ads/AdListener;)V", "GetSetAdListener_Lcom_google_android_gms_ads_AdListener_Handler")]
			set {
				const string __id = "setAdListener.(Lcom/google/android/gms/ads/AdListener;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				GC.KeepAlive (value);
			}
		}

		static Delegate cb_getAdSize;
#pragma warning disable 0169
		static Delegate GetGetAdSizeHandler ()
		{
			if (cb_getAdSize == null)
				cb_getAdSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAdSize);
			return cb_getAdSize;
		}

		static IntPtr n_GetAdSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AdSize);
		}
#pragma warning restore 0169

		static Delegate cb_setAdSize_Lcom_google_android_gms_ads_AdSize_;
#pragma warning disable 0169
		static Delegate GetSetAdSize_Lcom_google_android_gms_ads_AdSize_Handler ()
		{
			if (cb_setAdSize_Lcom_google_android_gms_ads_AdSize_ == null)
				cb_setAdSize_Lcom_google_android_gms_ads_AdSize_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAdSize_Lcom_google_android_gms_ads_AdSize_);
			return cb_setAdSize_Lcom_google_android_gms_ads_AdSize_;
		}

		static void n_SetAdSize_Lcom_google_android_gms_ads_AdSize_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.AdSize value = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdSize> (native_value, JniHandleOwnership.DoNotTransfer);
			__this.AdSize = value;
		}
#pragma warning restore 0169

		public virtual unsafe global::Android.Gms.Ads.AdSize AdSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='getAdSize' and count(parameter)=0]"
			[Register ("getAdSize", "()Lcom/google/android/gms/ads/AdSize;", "GetGetAdSizeHandler")]
			get {
				const string __id = "getAdSize.()Lcom/google/android/gms/ads/AdSize;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdSize> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='setAdSize' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdSize']]"
			[Register ("setAdSize", "(Lcom/google/android/gms/ads/AdSize;)V", "GetSetAdSize_Lcom_google_android_gms_ads_AdSize_Handler")]
			set {
				const string __id = "setAdSize.(Lcom/google/android/gms/ads/AdSize;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				GC.KeepAlive (value);
			}
		}

		static Delegate cb_getAdUnitId;
#pragma warning disable 0169
		static Delegate GetGetAdUnitIdHandler ()
		{
			if (cb_getAdUnitId == null)
				cb_getAdUnitId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAdUnitId);
			return cb_getAdUnitId;
		}

		static IntPtr n_GetAdUnitId (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AdUnitId);
		}
#pragma warning restore 0169

		static Delegate cb_setAdUnitId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetAdUnitId_Ljava_lang_String_Handler ()
		{
			if (cb_setAdUnitId_Ljava_lang_String_ == null)
				cb_setAdUnitId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAdUnitId_Ljava_lang_String_);
			return cb_setAdUnitId_Ljava_lang_String_;
		}

		static void n_SetAdUnitId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
			__this.AdUnitId = value;
		}
#pragma warning restore 0169

		public virtual unsafe string AdUnitId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='getAdUnitId' and count(parameter)=0]"
			[Register ("getAdUnitId", "()Ljava/lang/String;", "GetGetAdUnitIdHandler")]
			get {
				const string __id = "getAdUnitId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='setAdUnitId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setAdUnitId", "(Ljava/lang/String;)V", "GetSetAdUnitId_Ljava_lang_String_Handler")]
			set {
				const string __id = "setAdUnitId.(Ljava/lang/String;)V";
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static Delegate cb_isLoading;
#pragma warning disable 0169
		static Delegate GetIsLoadingHandler ()
		{
			if (cb_isLoading == null)
				cb_isLoading = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsLoading);
			return cb_isLoading;
		}

		static bool n_IsLoading (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLoading;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsLoading {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='isLoading' and count(parameter)=0]"
			[Register ("isLoading", "()Z", "GetIsLoadingHandler")]
			get {
				const string __id = "isLoading.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		static Delegate cb_getMediationAdapterClassName;
#pragma warning disable 0169
		static Delegate GetGetMediationAdapterClassNameHandler ()
		{
			if (cb_getMediationAdapterClassName == null)
				cb_getMediationAdapterClassName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMediationAdapterClassName);
			return cb_getMediationAdapterClassName;
		}

		static IntPtr n_GetMediationAdapterClassName (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.MediationAdapterClassName);
		}
#pragma warning restore 0169

		public virtual unsafe string MediationAdapterClassName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='getMediationAdapterClassName' and count(parameter)=0]"
			[Register ("getMediationAdapterClassName", "()Ljava/lang/String;", "GetGetMediationAdapterClassNameHandler")]
			get {
				const string __id = "getMediationAdapterClassName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getResponseInfo;
#pragma warning disable 0169
		static Delegate GetGetResponseInfoHandler ()
		{
			if (cb_getResponseInfo == null)
				cb_getResponseInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResponseInfo);
			return cb_getResponseInfo;
		}

		static IntPtr n_GetResponseInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ResponseInfo);
		}
#pragma warning restore 0169

		public virtual unsafe global::Android.Gms.Ads.ResponseInfo ResponseInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='getResponseInfo' and count(parameter)=0]"
			[Register ("getResponseInfo", "()Lcom/google/android/gms/ads/ResponseInfo;", "GetGetResponseInfoHandler")]
			get {
				const string __id = "getResponseInfo.()Lcom/google/android/gms/ads/ResponseInfo;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.ResponseInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_destroy;
#pragma warning disable 0169
		static Delegate GetDestroyHandler ()
		{
			if (cb_destroy == null)
				cb_destroy = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Destroy);
			return cb_destroy;
		}

		static void n_Destroy (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Destroy ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='destroy' and count(parameter)=0]"
		[Register ("destroy", "()V", "GetDestroyHandler")]
		public virtual unsafe void Destroy ()
		{
			const string __id = "destroy.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_loadAd_Lcom_google_android_gms_ads_AdRequest_;
#pragma warning disable 0169
		static Delegate GetLoadAd_Lcom_google_android_gms_ads_AdRequest_Handler ()
		{
			if (cb_loadAd_Lcom_google_android_gms_ads_AdRequest_ == null)
				cb_loadAd_Lcom_google_android_gms_ads_AdRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_LoadAd_Lcom_google_android_gms_ads_AdRequest_);
			return cb_loadAd_Lcom_google_android_gms_ads_AdRequest_;
		}

		static void n_LoadAd_Lcom_google_android_gms_ads_AdRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.AdRequest p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.LoadAd (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='loadAd' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdRequest']]"
		[Register ("loadAd", "(Lcom/google/android/gms/ads/AdRequest;)V", "GetLoadAd_Lcom_google_android_gms_ads_AdRequest_Handler")]
		public virtual unsafe void LoadAd (global::Android.Gms.Ads.AdRequest p0)
		{
			const string __id = "loadAd.(Lcom/google/android/gms/ads/AdRequest;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		static Delegate cb_pause;
#pragma warning disable 0169
		static Delegate GetPauseHandler ()
		{
			if (cb_pause == null)
				cb_pause = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Pause);
			return cb_pause;
		}

		static void n_Pause (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Pause ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='pause' and count(parameter)=0]"
		[Register ("pause", "()V", "GetPauseHandler")]
		public virtual unsafe void Pause ()
		{
			const string __id = "pause.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_resume;
#pragma warning disable 0169
		static Delegate GetResumeHandler ()
		{
			if (cb_resume == null)
				cb_resume = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Resume);
			return cb_resume;
		}

		static void n_Resume (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Resume ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='resume' and count(parameter)=0]"
		[Register ("resume", "()V", "GetResumeHandler")]
		public virtual unsafe void Resume ()
		{
			const string __id = "resume.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_setOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_;
#pragma warning disable 0169
		static Delegate GetSetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_Handler ()
		{
			if (cb_setOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_ == null)
				cb_setOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_);
			return cb_setOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_;
		}

		static void n_SetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.BaseAdView __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.BaseAdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Ads.IOnPaidEventListener p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IOnPaidEventListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnPaidEventListener (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='BaseAdView']/method[@name='setOnPaidEventListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.OnPaidEventListener']]"
		[Register ("setOnPaidEventListener", "(Lcom/google/android/gms/ads/OnPaidEventListener;)V", "GetSetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_Handler")]
		public virtual unsafe void SetOnPaidEventListener (global::Android.Gms.Ads.IOnPaidEventListener p0)
		{
			const string __id = "setOnPaidEventListener.(Lcom/google/android/gms/ads/OnPaidEventListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}
	}
}
