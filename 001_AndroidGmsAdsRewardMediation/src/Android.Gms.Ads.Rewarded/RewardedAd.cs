/*
 * Exposes a Java rewarded-ad object from the Google Mobile Ads SDK to C# through JNI, and each
 * member forwards to exactly one Java method, identified by its name and JNI signature in the __id
 * string. The static _members table resolves the Java class once and serves every call. The
 * constructor creates and binds the Java peer, and the instance members then call through it. The
 * members cover loading (LoadAd), state queries (IsLoaded, AdMetadata, ResponseInfo, RewardItem)
 * and display (Show). Two .NET events wrap the Java listener setters, keeping one listener
 * implementor per ad that collects every managed handler.
 */
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Gms.Ads.DoubleClick;
using Android.OS;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Rewarded
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/rewarded/RewardedAd", DoNotGenerateAcw=true)]
	public sealed class RewardedAd : global::Java.Lang.Object {
		/// <summary>
		/// Binding table for the Java class; it holds the class reference and looks up method IDs
		/// by the __id strings, and every member of this type shares it. Being static, it is built
		/// once, before the first wrapper is used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/rewarded/RewardedAd", typeof (RewardedAd));
		/// <summary>
		/// Raw JNI handle of the Java class, for binding code in the assembly that needs the class
		/// reference itself rather than an instance.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the shared table to the Java.Interop base so that instance calls made on this
		/// object resolve against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// managed type mark this binding; both come from _members so they stay consistent.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. transfer says whether this wrapper takes ownership of
		/// it (TransferLocalRef) or only borrows it (DoNotTransfer); GetObject uses this path when
		/// a Java RewardedAd is surfaced to C#.
		/// </summary>
		internal RewardedAd (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/constructor[@name='RewardedAd' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe RewardedAd (global::Android.Content.Context p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer is already attached to this wrapper, so building
			// another Java object would leave it orphaned; return without creating one.
			if (Handle != IntPtr.Zero)
				return;

			// Creates a Java string local reference for p1. The finally block deletes it after the
			// constructor call, so local references do not pile up on a long-running managed
			// thread.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Arguments are laid out in JNI signature order, Context then String; a null
				// Context is passed as a null Java reference.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				// Three-step construction: StartCreateInstance allocates the Java object for
				// this.GetType(), SetHandle binds it to this wrapper and takes over the local
				// reference, and FinishCreateInstance runs the Java constructor. Binding before
				// the constructor runs means any call back into managed code during construction
				// already finds this wrapper.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Keeps the Context wrapper reachable until the JNI call has returned, so its
				// finalizer cannot release the Java reference that __args still points to.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='getAdMetadata' and count(parameter)=0]"
		public unsafe global::Android.OS.Bundle AdMetadata {
			[Register ("getAdMetadata", "()Landroid/os/Bundle;", "")]
			get {
				const string __id = "getAdMetadata.()Landroid/os/Bundle;";
				try {
					// The class is sealed, so a nonvirtual call is enough. GetObject adopts the
					// returned local reference through TransferLocalRef, so no separate delete is
					// needed, and a null Java result comes back as null.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='isLoaded' and count(parameter)=0]"
		public unsafe bool IsLoaded {
			[Register ("isLoaded", "()Z", "")]
			get {
				const string __id = "isLoaded.()Z";
				try {
					// The Java boolean is returned as is; there is no reference to release.
					var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='getMediationAdapterClassName' and count(parameter)=0]"
		[Obsolete ("deprecated")]
		public unsafe string MediationAdapterClassName {
			[Register ("getMediationAdapterClassName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getMediationAdapterClassName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// JNIEnv.GetString builds a managed string and, with TransferLocalRef, frees
					// the Java string reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='getResponseInfo' and count(parameter)=0]"
		public unsafe global::Android.Gms.Ads.ResponseInfo ResponseInfo {
			[Register ("getResponseInfo", "()Lcom/google/android/gms/ads/ResponseInfo;", "")]
			get {
				const string __id = "getResponseInfo.()Lcom/google/android/gms/ads/ResponseInfo;";
				try {
					// Same pattern as AdMetadata: the wrapper takes over the returned local
					// reference.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.ResponseInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='getRewardItem' and count(parameter)=0]"
		public unsafe global::Android.Gms.Ads.Rewarded.IRewardItem RewardItem {
			[Register ("getRewardItem", "()Lcom/google/android/gms/ads/rewarded/RewardItem;", "")]
			get {
				const string __id = "getRewardItem.()Lcom/google/android/gms/ads/rewarded/RewardItem;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The result is wrapped as the IRewardItem interface rather than a concrete
					// class.
					return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.IRewardItem> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='loadAd' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.AdRequest'] and parameter[2][@type='com.google.android.gms.ads.rewarded.RewardedAdLoadCallback']]"
		[Register ("loadAd", "(Lcom/google/android/gms/ads/AdRequest;Lcom/google/android/gms/ads/rewarded/RewardedAdLoadCallback;)V", "")]
		public unsafe void LoadAd (global::Android.Gms.Ads.AdRequest p0, global::Android.Gms.Ads.Rewarded.RewardedAdLoadCallback p1)
		{
			// The __id pairs the Java name with its full signature. It is the only thing that
			// tells this overload apart from the PublisherAdRequest one below, which shares the
			// name loadAd.
			const string __id = "loadAd.(Lcom/google/android/gms/ads/AdRequest;Lcom/google/android/gms/ads/rewarded/RewardedAdLoadCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null request or callback becomes a null Java reference; nothing on the managed
				// side checks for null.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Both wrappers stay reachable until the call returns, because collecting either
				// one could release a Java reference still held in __args.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='loadAd' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.ads.doubleclick.PublisherAdRequest'] and parameter[2][@type='com.google.android.gms.ads.rewarded.RewardedAdLoadCallback']]"
		[Register ("loadAd", "(Lcom/google/android/gms/ads/doubleclick/PublisherAdRequest;Lcom/google/android/gms/ads/rewarded/RewardedAdLoadCallback;)V", "")]
		public unsafe void LoadAd (global::Android.Gms.Ads.DoubleClick.PublisherAdRequest p0, global::Android.Gms.Ads.Rewarded.RewardedAdLoadCallback p1)
		{
			// This overload differs from the AdRequest one only in the first parameter type and
			// the matching signature in __id.
			const string __id = "loadAd.(Lcom/google/android/gms/ads/doubleclick/PublisherAdRequest;Lcom/google/android/gms/ads/rewarded/RewardedAdLoadCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='setOnAdMetadataChangedListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.rewarded.OnAdMetadataChangedListener']]"
		[Register ("setOnAdMetadataChangedListener", "(Lcom/google/android/gms/ads/rewarded/OnAdMetadataChangedListener;)V", "")]
		public unsafe void SetOnAdMetadataChangedListener (global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener p0)
		{
			const string __id = "setOnAdMetadataChangedListener.(Lcom/google/android/gms/ads/rewarded/OnAdMetadataChangedListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passing null clears the Java listener; the remove accessor of AdMetadataChanged
				// relies on this to unregister.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Weak reference to the single implementor shared by all AdMetadataChanged handlers.
		/// Because it is weak, the ad does not by itself keep the implementor alive.
		/// </summary>
		WeakReference weak_implementor_SetOnAdMetadataChangedListener;

		public event EventHandler AdMetadataChanged {
			add {
				// On the first subscription EventHelper finds no live implementor. It then builds
				// one with the factory, registers it through SetOnAdMetadataChangedListener and
				// stores it in the weak field. Later subscriptions only add to that implementor's
				// Handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener, global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListenerImplementor> (
						ref weak_implementor_SetOnAdMetadataChangedListener,
						__CreateIOnAdMetadataChangedListenerImplementor,
						SetOnAdMetadataChangedListener,
						(__h) => __h.Handler += value);
			}
			remove {
				// Removes the handler from the implementor. Once __IsEmpty reports that no
				// handlers remain, the Java listener is cleared by passing null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListener, global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListenerImplementor>  (
						ref weak_implementor_SetOnAdMetadataChangedListener,
						global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListenerImplementor.__IsEmpty,
						__v => SetOnAdMetadataChangedListener (null),
						__h => __h.Handler -= value);
			}
		}

		global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListenerImplementor __CreateIOnAdMetadataChangedListenerImplementor ()
		{
			// Factory handed to EventHelper, so an implementor is created only when the first
			// handler subscribes.
			return new global::Android.Gms.Ads.Rewarded.IOnAdMetadataChangedListenerImplementor (this);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='setOnPaidEventListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.OnPaidEventListener']]"
		[Register ("setOnPaidEventListener", "(Lcom/google/android/gms/ads/OnPaidEventListener;)V", "")]
		public unsafe void SetOnPaidEventListener (global::Android.Gms.Ads.IOnPaidEventListener p0)
		{
			const string __id = "setOnPaidEventListener.(Lcom/google/android/gms/ads/OnPaidEventListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Uses the same weak-reference scheme as the metadata listener, here for PaidEvent.
		/// </summary>
		WeakReference weak_implementor_SetOnPaidEventListener;

		public event EventHandler<global::Android.Gms.Ads.PaidEventEventArgs> PaidEvent {
			add {
				// Follows the same add path as AdMetadataChanged, but handlers receive
				// PaidEventEventArgs.
				global::Java.Interop.EventHelper.AddEventHandler<global::Android.Gms.Ads.IOnPaidEventListener, global::Android.Gms.Ads.IOnPaidEventListenerImplementor> (
						ref weak_implementor_SetOnPaidEventListener,
						__CreateIOnPaidEventListenerImplementor,
						SetOnPaidEventListener,
						(__h) => __h.Handler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Android.Gms.Ads.IOnPaidEventListener, global::Android.Gms.Ads.IOnPaidEventListenerImplementor>  (
						ref weak_implementor_SetOnPaidEventListener,
						global::Android.Gms.Ads.IOnPaidEventListenerImplementor.__IsEmpty,
						__v => SetOnPaidEventListener (null),
						__h => __h.Handler -= value);
			}
		}

		global::Android.Gms.Ads.IOnPaidEventListenerImplementor __CreateIOnPaidEventListenerImplementor ()
		{
			return new global::Android.Gms.Ads.IOnPaidEventListenerImplementor (this);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='setServerSideVerificationOptions' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.rewarded.ServerSideVerificationOptions']]"
		[Register ("setServerSideVerificationOptions", "(Lcom/google/android/gms/ads/rewarded/ServerSideVerificationOptions;)V", "")]
		public unsafe void SetServerSideVerificationOptions (global::Android.Gms.Ads.Rewarded.ServerSideVerificationOptions p0)
		{
			const string __id = "setServerSideVerificationOptions.(Lcom/google/android/gms/ads/rewarded/ServerSideVerificationOptions;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='show' and count(parameter)=2 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='com.google.android.gms.ads.rewarded.RewardedAdCallback']]"
		[Register ("show", "(Landroid/app/Activity;Lcom/google/android/gms/ads/rewarded/RewardedAdCallback;)V", "")]
		public unsafe void Show (global::Android.App.Activity p0, global::Android.Gms.Ads.Rewarded.RewardedAdCallback p1)
		{
			// Show with two arguments; the overload below adds a boolean.
			const string __id = "show.(Landroid/app/Activity;Lcom/google/android/gms/ads/rewarded/RewardedAdCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAd']/method[@name='show' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='com.google.android.gms.ads.rewarded.RewardedAdCallback'] and parameter[3][@type='boolean']]"
		[Register ("show", "(Landroid/app/Activity;Lcom/google/android/gms/ads/rewarded/RewardedAdCallback;Z)V", "")]
		public unsafe void Show (global::Android.App.Activity p0, global::Android.Gms.Ads.Rewarded.RewardedAdCallback p1, bool p2)
		{
			const string __id = "show.(Landroid/app/Activity;Lcom/google/android/gms/ads/rewarded/RewardedAdCallback;Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// The bool is copied into __args by value, so unlike p0 and p1 it needs no
				// KeepAlive.
				__args [2] = new JniArgumentValue (p2);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}
	}
}
