/*
 * Wraps the Java class com/google/android/gms/ads/query/AdInfo so managed code can create it, read
 * its ad string and its QueryInfo, and call its static getRequestId. Every member finds its Java
 * method through the shared static _members table, keyed by JNI name and signature. The managed
 * getters call into Java. The static n_ callbacks let Java reach overrides in managed subclasses,
 * and each Get...Handler builds its delegate once and caches it. Strings cross the boundary as JNI
 * local references, which the code either deletes itself or hands to the runtime to release.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Query
{
	/// <java-name>
	/// com/google/android/gms/ads/query/AdInfo
	/// </java-name>
	[global::Android.Runtime.Register ("com/google/android/gms/ads/query/AdInfo", DoNotGenerateAcw=true)]
	public class AdInfo : global::Java.Lang.Object {

		/// <summary>
		/// Raw JNI class handle, taken from the same _members table that the instance and static
		/// calls use.
		/// </summary>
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
		/// Lets the runtime wrap a Java object that already exists; transfer says whether this
		/// wrapper takes over the given reference.
		/// </summary>
		protected AdInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "(Lcom/google/android/gms/ads/query/QueryInfo;Ljava/lang/String;)V", "")]
		public unsafe AdInfo (global::Android.Gms.Ads.Query.QueryInfo p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound to this wrapper, no second Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// The Java copy of p1 is a local reference; the finally block deletes it whether or
			// not creation throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null QueryInfo reaches the Java constructor as a Java null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				// StartCreateInstance allocates the Java object for the runtime type from GetType,
				// and SetHandle binds it to this wrapper. Only then does FinishCreateInstance run
				// the Java constructor with the same two arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/android/gms/ads/query/QueryInfo;Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/android/gms/ads/query/QueryInfo;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Keeps p0 and its Java reference alive until the constructor call has returned.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_getAdString;
#pragma warning disable 0169
		/// <summary>
		/// Creates on first use, then reuses, the delegate the runtime registers for getAdString,
		/// so Java can reach a managed override.
		/// </summary>
		static Delegate GetGetAdStringHandler ()
		{
			if (cb_getAdString == null)
				cb_getAdString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAdString);
			return cb_getAdString;
		}

		/// <summary>
		/// Java-to-managed path: finds the wrapper for the Java this without taking ownership,
		/// reads the virtual AdString, and returns the result as a new local Java string.
		/// </summary>
		static IntPtr n_GetAdString (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Query.AdInfo __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.AdInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AdString);
		}
#pragma warning restore 0169

		/// <java-name>
		/// getAdString
		/// </java-name>
		public virtual unsafe string AdString {
			[Register ("getAdString", "()Ljava/lang/String;", "GetGetAdStringHandler")]
			get {
				const string __id = "getAdString.()Ljava/lang/String;";
				// Virtual dispatch, so a Java subclass override runs; null means the call takes no
				// arguments.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets GetString release the returned local reference after
				// copying the text.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getQueryInfo;
#pragma warning disable 0169
		static Delegate GetGetQueryInfoHandler ()
		{
			if (cb_getQueryInfo == null)
				cb_getQueryInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetQueryInfo);
			return cb_getQueryInfo;
		}

		static IntPtr n_GetQueryInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Query.AdInfo __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.AdInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Gives Java a local reference to the peer of the returned QueryInfo, or a null
			// reference if the property returned null.
			return JNIEnv.ToLocalJniHandle (__this.QueryInfo);
		}
#pragma warning restore 0169

		/// <java-name>
		/// getQueryInfo
		/// </java-name>
		public virtual unsafe global::Android.Gms.Ads.Query.QueryInfo QueryInfo {
			[Register ("getQueryInfo", "()Lcom/google/android/gms/ads/query/QueryInfo;", "GetGetQueryInfoHandler")]
			get {
				const string __id = "getQueryInfo.()Lcom/google/android/gms/ads/query/QueryInfo;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Reuses an existing wrapper for the returned Java object if one exists;
				// TransferLocalRef gives the local reference to the runtime.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.QueryInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getRequestId
		/// </java-name>
		[Register ("getRequestId", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string GetRequestId (string p0)
		{
			// Static call, so no instance is needed; the Java copy of p0 is deleted in finally.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getRequestId.(Ljava/lang/String;)Ljava/lang/String;", __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Binds this type to its Java class name; every constructor, property and method above
		/// finds its Java method through this one table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/query/AdInfo", typeof (global::Android.Gms.Ads.Query.AdInfo));
	}
}
