using System;
using Android.Runtime;
using Java.Interop;

namespace Google.Ads.Mediation
{

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.ads.mediation']/class[@name='MediationAdRequest']"
	[global::Android.Runtime.Register ("com/google/ads/mediation/MediationAdRequest", DoNotGenerateAcw=true)]
	public sealed class MediationAdRequest : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/ads/mediation/MediationAdRequest", typeof (MediationAdRequest));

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

		internal MediationAdRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
