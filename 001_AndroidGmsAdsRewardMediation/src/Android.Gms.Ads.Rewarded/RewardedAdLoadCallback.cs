using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Rewarded {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdLoadCallback']"
	[global::Android.Runtime.Register ("com/google/android/gms/ads/rewarded/RewardedAdLoadCallback", DoNotGenerateAcw=true)]
	public abstract class RewardedAdLoadCallback : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/gms/ads/rewarded/RewardedAdLoadCallback", typeof (RewardedAdLoadCallback));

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

		protected RewardedAdLoadCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdLoadCallback']/constructor[@name='RewardedAdLoadCallback' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe RewardedAdLoadCallback () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		static Delegate cb_onRewardedAdFailedToLoad_I;
#pragma warning disable 0169
		static Delegate GetOnRewardedAdFailedToLoad_IHandler ()
		{
			if (cb_onRewardedAdFailedToLoad_I == null)
				cb_onRewardedAdFailedToLoad_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnRewardedAdFailedToLoad_I);
			return cb_onRewardedAdFailedToLoad_I;
		}

		static void n_OnRewardedAdFailedToLoad_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Android.Gms.Ads.Rewarded.RewardedAdLoadCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.RewardedAdLoadCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnRewardedAdFailedToLoad (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdLoadCallback']/method[@name='onRewardedAdFailedToLoad' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onRewardedAdFailedToLoad", "(I)V", "GetOnRewardedAdFailedToLoad_IHandler")]
		public virtual unsafe void OnRewardedAdFailedToLoad (int p0)
		{
			const string __id = "onRewardedAdFailedToLoad.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_onRewardedAdLoaded;
#pragma warning disable 0169
		static Delegate GetOnRewardedAdLoadedHandler ()
		{
			if (cb_onRewardedAdLoaded == null)
				cb_onRewardedAdLoaded = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRewardedAdLoaded);
			return cb_onRewardedAdLoaded;
		}

		static void n_OnRewardedAdLoaded (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Ads.Rewarded.RewardedAdLoadCallback __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Rewarded.RewardedAdLoadCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnRewardedAdLoaded ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/class[@name='RewardedAdLoadCallback']/method[@name='onRewardedAdLoaded' and count(parameter)=0]"
		[Register ("onRewardedAdLoaded", "()V", "GetOnRewardedAdLoadedHandler")]
		public virtual unsafe void OnRewardedAdLoaded ()
		{
			const string __id = "onRewardedAdLoaded.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	}
}
