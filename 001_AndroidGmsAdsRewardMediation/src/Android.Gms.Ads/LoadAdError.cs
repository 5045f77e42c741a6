using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='LoadAdError']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/LoadAdError", DoNotGenerateAcw=true)]
	public sealed class LoadAdError : global::Android.Gms.Ads.AdError {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/LoadAdError", typeof (LoadAdError));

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

		internal LoadAdError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
