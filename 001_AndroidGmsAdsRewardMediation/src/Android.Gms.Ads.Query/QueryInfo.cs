/*
 * Wraps the Java QueryInfo class with three read-only properties: the query string, the query
 * Bundle and the request id. It also has a static Generate that passes a context, ad format,
 * request and callback to Java. There is no public constructor, so managed code gets instances
 * only as wrappers around Java objects, for example the one passed to
 * QueryInfoGenerationCallback.OnSuccess or returned by AdInfo.QueryInfo. Each property has a
 * cached handler delegate and a static n_ callback so Java can reach managed overrides. All calls
 * resolve through the shared _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Query
{
	/// <java-name>
	/// com/google/android/gms/ads/query/QueryInfo
	/// </java-name>
	[global::Android.Runtime.Register ("com/google/android/gms/ads/query/QueryInfo", DoNotGenerateAcw=true)]
	public class QueryInfo : global::Java.Lang.Object {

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
		/// The only constructor; it wraps an existing Java reference, and transfer decides whether
		/// this wrapper owns it.
		/// </summary>
		protected QueryInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_getQuery;
#pragma warning disable 0169
		/// <summary>
		/// Builds the getQuery delegate once and returns the same one after that.
		/// </summary>
		static Delegate GetGetQueryHandler ()
		{
			if (cb_getQuery == null)
				cb_getQuery = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetQuery);
			return cb_getQuery;
		}

		/// <summary>
		/// Runs when Java calls getQuery on a managed subclass; the managed result goes back as a
		/// new local Java string.
		/// </summary>
		static IntPtr n_GetQuery (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Query.QueryInfo __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.QueryInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Query);
		}
#pragma warning restore 0169

		/// <java-name>
		/// getQuery
		/// </java-name>
		public virtual unsafe string Query {
			[Register ("getQuery", "()Ljava/lang/String;", "GetGetQueryHandler")]
			get {
				const string __id = "getQuery.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Copies the Java string into a managed string and releases the local reference; a
				// Java null gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getQueryBundle;
#pragma warning disable 0169
		static Delegate GetGetQueryBundleHandler ()
		{
			if (cb_getQueryBundle == null)
				cb_getQueryBundle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetQueryBundle);
			return cb_getQueryBundle;
		}

		static IntPtr n_GetQueryBundle (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Query.QueryInfo __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.QueryInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Bundle goes back to Java as a local reference, or as a null reference if
			// QueryBundle returned null.
			return JNIEnv.ToLocalJniHandle (__this.QueryBundle);
		}
#pragma warning restore 0169

		/// <java-name>
		/// getQueryBundle
		/// </java-name>
		public virtual unsafe global::Android.OS.Bundle QueryBundle {
			[Register ("getQueryBundle", "()Landroid/os/Bundle;", "GetGetQueryBundleHandler")]
			get {
				const string __id = "getQueryBundle.()Landroid/os/Bundle;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef gives ownership of the returned local reference to the Bundle
				// wrapper that GetObject returns.
				return global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getRequestId;
#pragma warning disable 0169
		static Delegate GetGetRequestIdHandler ()
		{
			if (cb_getRequestId == null)
				cb_getRequestId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequestId);
			return cb_getRequestId;
		}

		static IntPtr n_GetRequestId (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Query.QueryInfo __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Query.QueryInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same path as n_GetQuery, but reads the virtual RequestId.
			return JNIEnv.NewString (__this.RequestId);
		}
#pragma warning restore 0169

		/// <java-name>
		/// getRequestId
		/// </java-name>
		public virtual unsafe string RequestId {
			[Register ("getRequestId", "()Ljava/lang/String;", "GetGetRequestIdHandler")]
			get {
				const string __id = "getRequestId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Same copy-and-release step as Query; a Java null gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// generate
		/// </java-name>
		[Register ("generate", "(Landroid/content/Context;Lcom/google/android/gms/ads/AdFormat;Lcom/google/android/gms/ads/AdRequest;Lcom/google/android/gms/ads/query/QueryInfoGenerationCallback;)V", "")]
		public static unsafe void Generate (global::Android.Content.Context p0, global::Android.Gms.Ads.AdFormat p1, global::Android.Gms.Ads.AdRequest p2, global::Android.Gms.Ads.Query.QueryInfoGenerationCallback p3)
		{
			// Four slots, filled in the parameter order of the JNI signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			// Context and AdFormat are cast to Java.Lang.Object to reach Handle; any null argument
			// is sent as a Java null.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : p2.Handle);
			__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : p3.Handle);
			// Returns nothing, so a generated QueryInfo can reach managed code only through the
			// callback passed as p3.
			_members.StaticMethods.InvokeVoidMethod ("generate.(Landroid/content/Context;Lcom/google/android/gms/ads/AdFormat;Lcom/google/android/gms/ads/AdRequest;Lcom/google/android/gms/ads/query/QueryInfoGenerationCallback;)V", __args);
			// Keeps every argument wrapper, and so its handle, alive until the Java call has
			// returned.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			GC.KeepAlive (p2);
			GC.KeepAlive (p3);
		}

		/// <summary>
		/// Binds this type to its Java class name; every property and Generate find their Java
		/// methods through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/query/QueryInfo", typeof (global::Android.Gms.Ads.Query.QueryInfo));
	}
}
