using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Formats {

	[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/NativeContentAd", DoNotGenerateAcw=true)]
	internal class NativeContentAdInvoker : NativeContentAd {

		public NativeContentAdInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/NativeContentAd", typeof (NativeContentAdInvoker));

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

		public override unsafe global::Java.Lang.ICharSequence AdvertiserFormatted {
			[Register ("getAdvertiser", "()Ljava/lang/CharSequence;", "GetGetAdvertiserHandler")]
			get {
				const string __id = "getAdvertiser.()Ljava/lang/CharSequence;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::Java.Lang.ICharSequence BodyFormatted {
			[Register ("getBody", "()Ljava/lang/CharSequence;", "GetGetBodyHandler")]
			get {
				const string __id = "getBody.()Ljava/lang/CharSequence;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::Java.Lang.ICharSequence CallToActionFormatted {
			[Register ("getCallToAction", "()Ljava/lang/CharSequence;", "GetGetCallToActionHandler")]
			get {
				const string __id = "getCallToAction.()Ljava/lang/CharSequence;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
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

		public override unsafe global::Java.Lang.ICharSequence HeadlineFormatted {
			[Register ("getHeadline", "()Ljava/lang/CharSequence;", "GetGetHeadlineHandler")]
			get {
				const string __id = "getHeadline.()Ljava/lang/CharSequence;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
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

		public override unsafe global::Android.Gms.Ads.Formats.NativeAd.Image Logo {
			[Register ("getLogo", "()Lcom/google/android/gms/ads/formats/NativeAd$Image;", "GetGetLogoHandler")]
			get {
				const string __id = "getLogo.()Lcom/google/android/gms/ads/formats/NativeAd$Image;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Formats.NativeAd.Image> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe global::Java.Lang.ICharSequence MediationAdapterClassNameFormatted {
			[Register ("getMediationAdapterClassName", "()Ljava/lang/CharSequence;", "GetGetMediationAdapterClassNameHandler")]
			get {
				const string __id = "getMediationAdapterClassName.()Ljava/lang/CharSequence;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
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

		[Register ("destroy", "()V", "GetDestroyHandler")]
		public override unsafe void Destroy ()
		{
			const string __id = "destroy.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

	}
}
