/*
 * Wraps the Java ads class for video options and its nested builder so managed code can set and
 * read three boolean video flags through JNI. Callers create a Builder, chain the setter calls,
 * then call Build to get a VideoOptions whose getters read those flags back from the Java object.
 * Each class keeps one static JniPeerMembers that maps its Java class name to its managed type,
 * and every call goes through that table. Method IDs are looked up by name-and-signature strings.
 * Results come back as JNI local references that managed wrappers take over.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads
{
	[global::Android.Runtime.Register("com/google/android/gms/ads/VideoOptions", DoNotGenerateAcw=true)]
	public sealed partial class VideoOptions : global::Java.Lang.Object
	{
		/// <summary>
		/// Returns the JNI handle of the Java class, which is resolved through the shared _members
		/// table rather than looked up on each call.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this type's member table, so that calls made on a
		/// wrapped object use this class's JNI members.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this reports this binding's Java class and managed type to
		/// the base class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one; transfer decides whether the
		/// wrapper takes over the JNI reference or leaves it with the caller.
		/// </summary>
		internal VideoOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static and shared by every instance; its first argument must match the Java class name
		/// in the Register attribute for the lookups to succeed.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/google/android/gms/ads/VideoOptions", typeof (global::Android.Gms.Ads.VideoOptions));

	// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='VideoOptions']/method[@name='getClickToExpandRequested' and count(parameter)=0]"
		public bool ClickToExpandRequested {
			[Register ("getClickToExpandRequested", "()Z", "")]
			get {
				const string __id = "getClickToExpandRequested.()Z";
				
				// The call is nonvirtual, so the Java getter runs directly; the class is sealed,
				// so no managed override could apply.
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='VideoOptions']/method[@name='getCustomControlsRequested' and count(parameter)=0]"
		public bool CustomControlsRequested {
			[Register ("getCustomControlsRequested", "()Z", "")]
			get {
				// The ID string is the Java method name and its JNI signature, where ()Z means no
				// arguments and a boolean result.
				const string __id = "getCustomControlsRequested.()Z";
				
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='VideoOptions']/method[@name='getStartMuted' and count(parameter)=0]"
		public bool StartMuted {
			[Register ("getStartMuted", "()Z", "")]
			get {
				// Same pattern as the other getters: this reads back the flag that SetStartMuted
				// put on the builder.
				const string __id = "getStartMuted.()Z";
				
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}
	
		[global::Android.Runtime.Register ("com/google/android/gms/ads/VideoOptions$Builder", DoNotGenerateAcw=true)]
		public sealed partial class Builder : global::Java.Lang.Object
		{
			/// <summary>
			/// Class handle for the nested Java builder, which is a separate JNI class from the
			/// outer one.
			/// </summary>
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

			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// The builder's own member table, keyed by the Java name that uses $ for the nested
			/// class.
			/// </summary>
			static readonly JniPeerMembers _members =  new XAPeerMembers ("com/google/android/gms/ads/VideoOptions$Builder", typeof (global::Android.Gms.Ads.VideoOptions.Builder));

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='VideoOptions.Builder']/constructor[@name='VideoOptions.Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If a handle is already set, a Java object exists for this wrapper, so no second
				// one is created.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "()V";
				// The order matters: the Java object is created with the no-argument constructor,
				// then its local reference is handed to SetHandle, and only then does
				// FinishCreateInstance complete the binding.
				var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='VideoOptions.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/google/android/gms/ads/VideoOptions;", "")]
			public unsafe global::Android.Gms.Ads.VideoOptions Build ()
			{
				const string __id = "build.()Lcom/google/android/gms/ads/VideoOptions;";
				
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The returned local reference is handed to the VideoOptions wrapper, and
				// TransferLocalRef lets the wrapper take it over.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.VideoOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='VideoOptions.Builder']/method[@name='setClickToExpandRequested' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setClickToExpandRequested", "(Z)Lcom/google/android/gms/ads/VideoOptions$Builder;", "")]
			public unsafe global::Android.Gms.Ads.VideoOptions.Builder SetClickToExpandRequested (bool p0)
			{
				const string __id = "setClickToExpandRequested.(Z)Lcom/google/android/gms/ads/VideoOptions$Builder;";
				// A one-slot argument array on the stack carries the boolean as the single JNI
				// argument; it is only valid during this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The returned builder reference is wrapped so that further setters or Build can
				// be chained on the result.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.VideoOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='VideoOptions.Builder']/method[@name='setCustomControlsRequested' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setCustomControlsRequested", "(Z)Lcom/google/android/gms/ads/VideoOptions$Builder;", "")]
			public unsafe global::Android.Gms.Ads.VideoOptions.Builder SetCustomControlsRequested (bool p0)
			{
				const string __id = "setCustomControlsRequested.(Z)Lcom/google/android/gms/ads/VideoOptions$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The flag goes through the same one-argument stack buffer as in the other
				// setters.
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.VideoOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='VideoOptions.Builder']/method[@name='setStartMuted' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setStartMuted", "(Z)Lcom/google/android/gms/ads/VideoOptions$Builder;", "")]
			public unsafe global::Android.Gms.Ads.VideoOptions.Builder SetStartMuted (bool p0)
			{
				const string __id = "setStartMuted.(Z)Lcom/google/android/gms/ads/VideoOptions$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The value stored here is the one the StartMuted getter returns after Build.
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// This wraps the returned builder the same way as the other two setters.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.VideoOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

		}
	}
}
