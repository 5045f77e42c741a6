/*
 * Exposes a Java ad view class to C# by forwarding each constructor, property, method and event to
 * its Java counterpart through JNI. Every call goes through the shared static _members table,
 * which finds the Java method by the name-and-signature string held in each member's __id. Object
 * arguments are passed as their JNI handles, with null sent as a zero handle. Returned Java
 * objects and strings are turned back into managed values. The PaidEvent event builds on
 * SetOnPaidEventListener and keeps a weakly held listener object, so C# handlers can be attached
 * without writing a listener class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/NativeExpressAdView", DoNotGenerateAcw=true)]
	public sealed class NativeExpressAdView : global::Android.Gms.Ads.BaseAdView {

		/// <summary>
		/// Gives the handle of the Java class that _members is bound to, for code in the same
		/// assembly that needs the raw class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime the member table for this exact type, so base-class code resolves Java
		/// methods against this class rather than a parent.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, lets the runtime tell whether an instance's type is this
		/// class or a managed subclass. The class is sealed, so the answer always matches these
		/// values.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type recorded in _members, which is this class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the given reference or only borrows it.
		/// </summary>
		internal NativeExpressAdView (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/constructor[@name='NativeExpressAdView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
		public unsafe NativeExpressAdView (global::Android.Content.Context p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object was already attached while the base constructor
			// ran. Going on would create a second Java instance and drop the first, so the
			// constructor stops here.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The JNI signature picks which Java constructor runs; it must match the argument
			// array built below in count and types.
			const string __id = "(Landroid/content/Context;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null context is passed to Java as a null reference, not rejected here.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Creating the object takes two steps: allocate the Java instance for the runtime
			// type, attach its handle, then run the Java constructor. Attaching first lets Java
			// callbacks made during construction find this managed object.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			// TransferLocalRef hands the JNI local reference to this object, which then holds its
			// own reference and releases the local one.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			// Keeps the context wrapper from being collected until the Java call has returned, so
			// its handle stays valid for the whole call.
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/constructor[@name='NativeExpressAdView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
		public unsafe NativeExpressAdView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the one-argument constructor: a handle already set means the Java
			// object exists.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Signature for the Java constructor taking a context and an attribute set, in that
			// order.
			const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;)V";
			// Two slots, one for each parameter. A null in either becomes a null Java reference.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Same allocate, attach, initialise order as the one-argument constructor.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			GC.KeepAlive (p0);
			// Both wrapper arguments must outlive the Java constructor call because only their raw
			// handles went into the array.
			GC.KeepAlive (p1);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/constructor[@name='NativeExpressAdView' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
		public unsafe NativeExpressAdView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the other constructors, for a view that already has a Java
			// object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// The int is copied into the argument by value, so it needs no KeepAlive like the
			// object arguments get.
			__args [2] = new JniArgumentValue (p2);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			GC.KeepAlive (p0);
			// Only the two reference arguments need keeping alive; the int needs none.
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Each accessor calls the Java method on this class without virtual dispatch, which suits
		/// a sealed class with no managed overrides.
		/// </summary>
		public override unsafe global::Android.Gms.Ads.AdListener AdListener {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='getAdListener' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAdListener", "()Lcom/google/android/gms/ads/AdListener;", "")]
			get {
				// The name-and-signature key used to find the Java getter in _members.
				const string __id = "getAdListener.()Lcom/google/android/gms/ads/AdListener;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// GetObject takes over the returned local reference and gives back a managed
				// AdListener wrapper for it.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='setAdListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdListener']]"
			[global::Android.Runtime.Register ("setAdListener", "(Lcom/google/android/gms/ads/AdListener;)V", "")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
			set {
				// The value is passed as its JNI handle, so a null listener reaches Java as null.
				const string __id = "setAdListener.(Lcom/google/android/gms/ads/AdListener;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				// Keeps the listener wrapper reachable until the Java setter has returned.
				GC.KeepAlive (value);
			}
		}

		/// <summary>
		/// Reads and writes the size through the Java getter and setter; nothing is cached on the
		/// managed side.
		/// </summary>
		public override unsafe global::Android.Gms.Ads.AdSize AdSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='getAdSize' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAdSize", "()Lcom/google/android/gms/ads/AdSize;", "")]
			get {
				// The getter's key; the signature says it returns an AdSize object.
				const string __id = "getAdSize.()Lcom/google/android/gms/ads/AdSize;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The returned local reference is handed to GetObject, which wraps it as a managed
				// AdSize.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AdSize> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='setAdSize' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdSize']]"
			[global::Android.Runtime.Register ("setAdSize", "(Lcom/google/android/gms/ads/AdSize;)V", "")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
			set {
				// A null size is passed through as a null Java reference, like the other object
				// setters.
				const string __id = "setAdSize.(Lcom/google/android/gms/ads/AdSize;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				// Keeps the size wrapper reachable until the Java call has returned.
				GC.KeepAlive (value);
			}
		}

		/// <summary>
		/// Strings cross the boundary as new Java strings, not as wrapper handles like the other
		/// properties.
		/// </summary>
		public override unsafe string AdUnitId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='getAdUnitId' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAdUnitId", "()Ljava/lang/String;", "")]
			get {
				// The getter's key; it returns a java.lang.String.
				const string __id = "getAdUnitId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Turns the returned Java string into a managed string and releases the local
				// reference it was given.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='setAdUnitId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("setAdUnitId", "(Ljava/lang/String;)V", "")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
			set {
				// Builds a Java string from the managed value. It is a local reference that this
				// setter owns and must free.
				IntPtr native_value = JNIEnv.NewString (value);
				const string __id = "setAdUnitId.(Ljava/lang/String;)V";
				// The try keeps the cleanup below running even when the Java call throws.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					// Frees the temporary Java string on every path. Without this, repeated sets
					// would pile up local references in the current JNI frame.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Read-only; each read asks the Java object for its current loading state.
		/// </summary>
		public override unsafe bool IsLoading {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='isLoading' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isLoading", "()Z", "")]
			get {
				// The signature ()Z means the Java method returns a boolean.
				const string __id = "isLoading.()Z";
				// A primitive boolean return, so there is no reference to wrap or release.
				bool __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Read-only string property with the same Java-string handling as the AdUnitId getter.
		/// </summary>
		public override unsafe string MediationAdapterClassName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='getMediationAdapterClassName' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getMediationAdapterClassName", "()Ljava/lang/String;", "")]
			get {
				// The getter's key; like AdUnitId, it returns a Java String.
				const string __id = "getMediationAdapterClassName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Converts the Java string to a managed one and takes over the returned local
				// reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Read-only; each read wraps whatever object the Java getter returns at that moment.
		/// </summary>
		public override unsafe global::Android.Gms.Ads.ResponseInfo ResponseInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='getResponseInfo' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getResponseInfo", "()Lcom/google/android/gms/ads/ResponseInfo;", "")]
			get {
				// The getter's key for the response-info object.
				const string __id = "getResponseInfo.()Lcom/google/android/gms/ads/ResponseInfo;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// GetObject takes over the local reference and returns a managed ResponseInfo
				// wrapper for it.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.ResponseInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Not an override, unlike the properties above; it is declared on this class alone.
		/// </summary>
		public unsafe global::Android.Gms.Ads.VideoController VideoController {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='getVideoController' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getVideoController", "()Lcom/google/android/gms/ads/VideoController;", "")]
			get {
				// The getter's key for the video controller.
				const string __id = "getVideoController.()Lcom/google/android/gms/ads/VideoController;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Wraps the returned video controller reference in a managed object, taking over
				// the local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.VideoController> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Also declared on this class alone, with a getter and a setter.
		/// </summary>
		public unsafe global::Android.Gms.Ads.VideoOptions VideoOptions {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='getVideoOptions' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getVideoOptions", "()Lcom/google/android/gms/ads/VideoOptions;", "")]
			get {
				// The getter's key for the video options.
				const string __id = "getVideoOptions.()Lcom/google/android/gms/ads/VideoOptions;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The returned reference is wrapped as a managed VideoOptions.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.VideoOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		
			// The setter is tied to the Java method setVideoOptions by this attribute.
			[global::Android.Runtime.Register ("setVideoOptions", "(Lcom/google/android/gms/ads/VideoOptions;)V", "")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
			set {
				// The setter's key; it takes one VideoOptions object.
				const string __id = "setVideoOptions.(Lcom/google/android/gms/ads/VideoOptions;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Sends the options as a handle, and null as a null reference.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				// Holds the options wrapper alive across the Java call.
				GC.KeepAlive (value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='destroy' and count(parameter)=0]"
		[global::Android.Runtime.Register ("destroy", "()V", "")]
		public sealed override unsafe void Destroy ()
		{
			// Forwards straight to the Java destroy method, with no managed cleanup of this
			// wrapper's own handle.
			const string __id = "destroy.()V";
			// No arguments, so null is passed instead of an argument array.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='loadAd' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.AdRequest']]"
		[global::Android.Runtime.Register ("loadAd", "(Lcom/google/android/gms/ads/AdRequest;)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
		public sealed override unsafe void LoadAd (global::Android.Gms.Ads.AdRequest p0)
		{
			// The request object travels to Java only as its handle in the argument array.
			const string __id = "loadAd.(Lcom/google/android/gms/ads/AdRequest;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null request is not checked here; it reaches Java as a null reference.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Whatever the Java method does with the request happens on the Java side; nothing is
			// returned here.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			// Keeps the request wrapper reachable until loadAd has returned.
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='pause' and count(parameter)=0]"
		[global::Android.Runtime.Register ("pause", "()V", "")]
		public sealed override unsafe void Pause ()
		{
			// Forwards to the Java pause method with no arguments.
			const string __id = "pause.()V";
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='resume' and count(parameter)=0]"
		[global::Android.Runtime.Register ("resume", "()V", "")]
		public sealed override unsafe void Resume ()
		{
			// Forwards to the Java resume method with no arguments.
			const string __id = "resume.()V";
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads']/class[@name='NativeExpressAdView']/method[@name='setOnPaidEventListener' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.OnPaidEventListener']]"
		[global::Android.Runtime.Register ("setOnPaidEventListener", "(Lcom/google/android/gms/ads/OnPaidEventListener;)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "HAA302:Non-optimal use of LINQ within method", Justification = "Non-performance sensitive code-path.")]
		public sealed override unsafe void SetOnPaidEventListener (global::Android.Gms.Ads.IOnPaidEventListener p0)
		{
			// The PaidEvent event also calls this method to register and clear its own listener.
			const string __id = "setOnPaidEventListener.(Lcom/google/android/gms/ads/OnPaidEventListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null listener is passed to Java as a null reference; the event's remove accessor
			// relies on this to unregister.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			// Keeps the listener wrapper reachable until the Java call has returned.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Weak reference to the listener object behind PaidEvent, so this field alone does not
		/// keep that listener alive.
		/// </summary>
		private global::System.WeakReference weak_implementor_SetOnPaidEventListener;

		/// <summary>
		/// Adapts the Java single-listener callback into a C# event that any number of handlers can
		/// join.
		/// </summary>
		public event global::System.EventHandler<global::Android.Gms.Ads.PaidEventEventArgs> PaidEvent {
			add {
				// If the weak reference holds no live listener object, one is made with the
				// factory below and passed to SetOnPaidEventListener. The new handler is then
				// added to that object's Handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Android.Gms.Ads.IOnPaidEventListener, global::Android.Gms.Ads.IOnPaidEventListenerImplementor> (
					ref weak_implementor_SetOnPaidEventListener,
					__CreateIOnPaidEventListenerImplementor,
					SetOnPaidEventListener,
					__h => __h.Handler += value);
			}
			remove {
				// Detaches the handler. Once __IsEmpty reports no handlers left,
				// SetOnPaidEventListener(null) clears the listener on the Java side.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Android.Gms.Ads.IOnPaidEventListener, global::Android.Gms.Ads.IOnPaidEventListenerImplementor>(
					ref weak_implementor_SetOnPaidEventListener,
					global::Android.Gms.Ads.IOnPaidEventListenerImplementor.__IsEmpty,
					__v => SetOnPaidEventListener (null),
					__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory for the PaidEvent add path; the new listener object gets this view.
		/// </summary>
		private global::Android.Gms.Ads.IOnPaidEventListenerImplementor __CreateIOnPaidEventListenerImplementor ()
		{
			return new global::Android.Gms.Ads.IOnPaidEventListenerImplementor (this);
		}

		/// <summary>
		/// Binds the Java class name to this managed type. Every constructor and member above finds
		/// its Java method through this shared table.
		/// </summary>
		private static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/android/gms/ads/NativeExpressAdView", typeof (global::Android.Gms.Ads.NativeExpressAdView));
	}
}
