// Stand-in for Mono.Android's Java.Lang.Object: a managed peer of an object of the in-process Java side (JavaVM/JavaVM.cs).
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Object", DoNotGenerateAcw = true)]
	public class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

		public Object()
		{
			if (Handle == IntPtr.Zero)
				SetHandle(JavaVM.NewAcw(GetType()), JniHandleOwnership.TransferLocalRef);
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle != IntPtr.Zero)
				SetHandle(handle, transfer);
		}

		public IntPtr Handle { get; private set; }

		public virtual JniPeerMembers JniPeerMembers => _members;

		protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected virtual Type ThresholdType => typeof(Object);

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			Handle = value;
			if (value != IntPtr.Zero)
				JavaVM.Get(value).Peer = this;
		}

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return (T)JavaVM.GetPeer(handle, typeof(T));
		}

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return GetObject<T>(handle, transfer);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public override string ToString()
		{
			object value = Handle == IntPtr.Zero ? null : JavaVM.Get(Handle).Value;
			return value as string ?? base.ToString();
		}

	}
}
