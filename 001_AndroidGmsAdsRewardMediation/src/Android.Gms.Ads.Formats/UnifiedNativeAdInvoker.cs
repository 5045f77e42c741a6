using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Formats {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/UnifiedNativeAd", DoNotGenerateAcw=true)]
	internal class UnifiedNativeAdInvoker : UnifiedNativeAd {

		public UnifiedNativeAdInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/UnifiedNativeAd", typeof (UnifiedNativeAdInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public override unsafe global::Android.Gms.Ads.Formats.NativeAd.AdChoicesInfo AdChoicesInfo {
			[Register ("getAdChoicesInfo", "()Lcom/google/android/gms/ads/formats/NativeAd$AdChoicesInfo;", "GetGetAdChoicesInfoHandler")]
			get {
				const string __id = "getAdChoicesInfo.()Lcom/google/android/gms/ads/formats/NativeAd$AdChoicesInfo;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeAd.AdChoicesInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe string Advertiser {
			[Register ("getAdvertiser", "()Ljava/lang/String;", "GetGetAdvertiserHandler")]
			get {
				const string __id = "getAdvertiser.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe string Body {
			[Register ("getBody", "()Ljava/lang/String;", "GetGetBodyHandler")]
			get {
				const string __id = "getBody.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe string CallToAction {
			[Register ("getCallToAction", "()Ljava/lang/String;", "GetGetCallToActionHandler")]
			get {
				const string __id = "getCallToAction.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::Android.OS.Bundle Extras {
			[Register ("getExtras", "()Landroid/os/Bundle;", "GetGetExtrasHandler")]
			get {
				const string __id = "getExtras.()Landroid/os/Bundle;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe string Headline {
			[Register ("getHeadline", "()Ljava/lang/String;", "GetGetHeadlineHandler")]
			get {
				const string __id = "getHeadline.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::Android.Gms.Ads.Formats.NativeAd.Image Icon {
			[Register ("getIcon", "()Lcom/google/android/gms/ads/formats/NativeAd$Image;", "GetGetIconHandler")]
			get {
				const string __id = "getIcon.()Lcom/google/android/gms/ads/formats/NativeAd$Image;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeAd.Image> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::System.Collections.Generic.IList<global::Android.Gms.Ads.Formats.NativeAd.Image> Images {
			[Register ("getImages", "()Ljava/util/List;", "GetGetImagesHandler")]
			get {
				const string __id = "getImages.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaList<global::Android.Gms.Ads.Formats.NativeAd.Image>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe bool IsCustomClickGestureEnabled {
			[Register ("isCustomClickGestureEnabled", "()Z", "GetIsCustomClickGestureEnabledHandler")]
			get {
				const string __id = "isCustomClickGestureEnabled.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		public override unsafe bool IsCustomMuteThisAdEnabled {
			[Register ("isCustomMuteThisAdEnabled", "()Z", "GetIsCustomMuteThisAdEnabledHandler")]
			get {
				const string __id = "isCustomMuteThisAdEnabled.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		public override unsafe global::Android.Gms.Ads.IMediaContent MediaContent {
			[Register ("getMediaContent", "()Lcom/google/android/gms/ads/MediaContent;", "GetGetMediaContentHandler")]
			get {
				const string __id = "getMediaContent.()Lcom/google/android/gms/ads/MediaContent;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.IMediaContent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe string MediationAdapterClassName {
			[Register ("getMediationAdapterClassName", "()Ljava/lang/String;", "GetGetMediationAdapterClassNameHandler")]
			get {
				const string __id = "getMediationAdapterClassName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::System.Collections.Generic.IList<global::Android.Gms.Ads.IMuteThisAdReason> MuteThisAdReasons {
			[Register ("getMuteThisAdReasons", "()Ljava/util/List;", "GetGetMuteThisAdReasonsHandler")]
			get {
				const string __id = "getMuteThisAdReasons.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaList<global::Android.Gms.Ads.IMuteThisAdReason>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe string Price {
			[Register ("getPrice", "()Ljava/lang/String;", "GetGetPriceHandler")]
			get {
				const string __id = "getPrice.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::Android.Gms.Ads.ResponseInfo ResponseInfo {
			[Register ("getResponseInfo", "()Lcom/google/android/gms/ads/ResponseInfo;", "GetGetResponseInfoHandler")]
			get {
				const string __id = "getResponseInfo.()Lcom/google/android/gms/ads/ResponseInfo;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.ResponseInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::Java.Lang.Double StarRating {
			[Register ("getStarRating", "()Ljava/lang/Double;", "GetGetStarRatingHandler")]
			get {
				const string __id = "getStarRating.()Ljava/lang/Double;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe string Store {
			[Register ("getStore", "()Ljava/lang/String;", "GetGetStoreHandler")]
			get {
				const string __id = "getStore.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::Android.Gms.Ads.VideoController VideoController {
			[Register ("getVideoController", "()Lcom/google/android/gms/ads/VideoController;", "GetGetVideoControllerHandler")]
			get {
				const string __id = "getVideoController.()Lcom/google/android/gms/ads/VideoController;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.VideoController> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("cancelUnconfirmedClick", "()V", "GetCancelUnconfirmedClickHandler")]
		public override unsafe void CancelUnconfirmedClick ()
		{
			const string __id = "cancelUnconfirmedClick.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		[Register ("destroy", "()V", "GetDestroyHandler")]
		public override unsafe void Destroy ()
		{
			const string __id = "destroy.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		[Register ("enableCustomClickGesture", "()V", "GetEnableCustomClickGestureHandler")]
		public override unsafe void EnableCustomClickGesture ()
		{
			const string __id = "enableCustomClickGesture.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		[Register ("muteThisAd", "(Lcom/google/android/gms/ads/MuteThisAdReason;)V", "GetMuteThisAd_Lcom_google_android_gms_ads_MuteThisAdReason_Handler")]
		public override unsafe void MuteThisAd (global::Android.Gms.Ads.IMuteThisAdReason p0)
		{
			const string __id = "muteThisAd.(Lcom/google/android/gms/ads/MuteThisAdReason;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[Register ("performClick", "(Landroid/os/Bundle;)V", "GetPerformClick_Landroid_os_Bundle_Handler")]
		public override unsafe void PerformClick (global::Android.OS.Bundle p0)
		{
			const string __id = "performClick.(Landroid/os/Bundle;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[Register ("recordCustomClickGesture", "()V", "GetRecordCustomClickGestureHandler")]
		public override unsafe void RecordCustomClickGesture ()
		{
			const string __id = "recordCustomClickGesture.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		[Register ("recordImpression", "(Landroid/os/Bundle;)Z", "GetRecordImpression_Landroid_os_Bundle_Handler")]
		public override unsafe bool RecordImpression (global::Android.OS.Bundle p0)
		{
			const string __id = "recordImpression.(Landroid/os/Bundle;)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			var __r = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			GC.KeepAlive (p0);
			return __r;
		}

		[Register ("reportTouchEvent", "(Landroid/os/Bundle;)V", "GetReportTouchEvent_Landroid_os_Bundle_Handler")]
		public override unsafe void ReportTouchEvent (global::Android.OS.Bundle p0)
		{
			const string __id = "reportTouchEvent.(Landroid/os/Bundle;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[Register ("setMuteThisAdListener", "(Lcom/google/android/gms/ads/MuteThisAdListener;)V", "GetSetMuteThisAdListener_Lcom_google_android_gms_ads_MuteThisAdListener_Handler")]
		public override unsafe void SetMuteThisAdListener (global::Android.Gms.Ads.IMuteThisAdListener p0)
		{
			const string __id = "setMuteThisAdListener.(Lcom/google/android/gms/ads/MuteThisAdListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[Register ("setOnPaidEventListener", "(Lcom/google/android/gms/ads/OnPaidEventListener;)V", "GetSetOnPaidEventListener_Lcom_google_android_gms_ads_OnPaidEventListener_Handler")]
		public override unsafe void SetOnPaidEventListener (global::Android.Gms.Ads.IOnPaidEventListener p0)
		{
			const string __id = "setOnPaidEventListener.(Lcom/google/android/gms/ads/OnPaidEventListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[Register ("setUnconfirmedClickListener", "(Lcom/google/android/gms/ads/formats/UnifiedNativeAd$UnconfirmedClickListener;)V", "GetSetUnconfirmedClickListener_Lcom_google_android_gms_ads_formats_UnifiedNativeAd_UnconfirmedClickListener_Handler")]
		public override unsafe void SetUnconfirmedClickListener (global::Android.Gms.Ads.Formats.UnifiedNativeAd.IUnconfirmedClickListener p0)
		{
			const string __id = "setUnconfirmedClickListener.(Lcom/google/android/gms/ads/formats/UnifiedNativeAd$UnconfirmedClickListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[Register ("zzjs", "()Ljava/lang/Object;", "GetZzjsHandler")]
		protected override unsafe global::Java.Lang.Object Zzjs ()
		{
			const string __id = "zzjs.()Ljava/lang/Object;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("zzjx", "()Ljava/lang/Object;", "GetZzjxHandler")]
		public override unsafe global::Java.Lang.Object Zzjx ()
		{
			const string __id = "zzjx.()Ljava/lang/Object;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
