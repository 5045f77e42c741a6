using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Formats {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='NativeAd']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/NativeAd", DoNotGenerateAcw=true)]
	public abstract class NativeAd : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/NativeAd", typeof (NativeAd));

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

		protected NativeAd (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='NativeAd.AdChoicesInfo']"
		[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/NativeAd$AdChoicesInfo", DoNotGenerateAcw=true)]
		public class AdChoicesInfo : global::Java.Lang.Object {
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/NativeAd$AdChoicesInfo", typeof (AdChoicesInfo));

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

			protected AdChoicesInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.formats']/class[@name='NativeAd.Image']"
		[global::Android.Runtime.Register ("com/google/android/gms/ads/formats/NativeAd$Image", DoNotGenerateAcw=true)]
		public class Image : global::Java.Lang.Object {
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/formats/NativeAd$Image", typeof (Image));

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

			protected Image (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
