/*
 * Managed peer of the Java QueryInfoGenerationCallback, meant to be subclassed to receive the
 * outcome passed to QueryInfo.Generate. Java reaches managed code through n_OnFailure and
 * n_OnSuccess. These wrap the raw JNI arguments and call the virtual OnFailure and OnSuccess,
 * which a subclass overrides to get the error string or the QueryInfo. The base OnFailure and
 * OnSuccess go the other way and call the Java methods by virtual dispatch. The public constructor
 * passes GetType() when creating the Java object, so the Java peer matches the runtime subclass.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Query
{
	/// <java-name>
	/// com/google/android/gms/ads/query/QueryInfoGenerationCallback
	/// </java-name>
	[global::Android.Runtime.Register ("com/google/android/gms/ads/query/QueryInfoGenerationCallback", DoNotGenerateAcw=true)]
	public class QueryInfoGenerationCallback : global::Java.Lang.Object {

		internal static IntPtr class_ref {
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
		/// Wraps an existing Java callback object; transfer says whether this wrapper owns the
		/// reference.
		/// </summary>
		protected QueryInfoGenerationCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "()V", "")]
		public unsafe QueryInfoGenerationCallback () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Stops here if a Java instance is already bound to this wrapper, so a second one is
			// not created.
			if (Handle != IntPtr.Zero)
				return;

			// The no-argument Java constructor takes no argument array, so null is passed to both
			// Start and Finish.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_onFailure_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the onFailure delegate once and reuses it.
		/// </summary>
		static Delegate GetOnFailure_Ljava_lang_String_Handler ()
		{
			if (cb_onFailure_Ljava_lang_String_ == null)
				cb_onFailure_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnFailure_Ljava_lang_String_);
			return cb_onFailure_Ljava_lang_String_;
		}

		/// <summary>
		/// Both handles use DoNotTransfer because Java still owns the callback and the string, so
		/// the wrappers must not release them.
		/// </summary>
		static void n_OnFailure_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Query.QueryInfoGenerationCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.QueryInfoGenerationCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Virtual call, so a managed subclass's override receives the failure text.
			__this.OnFailure (p0);
		}
#pragma warning restore 0169

		/// <java-name>
		/// onFailure
		/// </java-name>
		[Register ("onFailure", "(Ljava/lang/String;)V", "GetOnFailure_Ljava_lang_String_Handler")]
		public virtual unsafe void OnFailure (string p0)
		{
			const string __id = "onFailure.(Ljava/lang/String;)V";
			// The Java copy of p0 is a local reference that the finally block deletes even if the
			// call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Virtual dispatch, so an override in a Java subclass runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_onSuccess_Lcom_google_android_gms_ads_query_QueryInfo_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the onSuccess delegate once and reuses it.
		/// </summary>
		static Delegate GetOnSuccess_Lcom_google_android_gms_ads_query_QueryInfo_Handler ()
		{
			if (cb_onSuccess_Lcom_google_android_gms_ads_query_QueryInfo_ == null)
				cb_onSuccess_Lcom_google_android_gms_ads_query_QueryInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnSuccess_Lcom_google_android_gms_ads_query_QueryInfo_);
			return cb_onSuccess_Lcom_google_android_gms_ads_query_QueryInfo_;
		}

		static void n_OnSuccess_Lcom_google_android_gms_ads_query_QueryInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Ads.Query.QueryInfoGenerationCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.QueryInfoGenerationCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java QueryInfo without taking ownership of Java's reference.
			global::Android.Gms.Ads.Query.QueryInfo p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.QueryInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnSuccess (p0);
		}
#pragma warning restore 0169

		/// <java-name>
		/// onSuccess
		/// </java-name>
		[Register ("onSuccess", "(Lcom/google/android/gms/ads/query/QueryInfo;)V", "GetOnSuccess_Lcom_google_android_gms_ads_query_QueryInfo_Handler")]
		public virtual unsafe void OnSuccess (global::Android.Gms.Ads.Query.QueryInfo p0)
		{
			const string __id = "onSuccess.(Lcom/google/android/gms/ads/query/QueryInfo;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null QueryInfo is sent to Java as a null reference.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			// Keeps p0's handle valid until the Java call has returned.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Binds this type to its Java class name; the constructor and both callbacks find their
		/// Java methods through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/query/QueryInfoGenerationCallback", typeof (global::Android.Gms.Ads.Query.QueryInfoGenerationCallback));
	}
}
