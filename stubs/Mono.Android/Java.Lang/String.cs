// Stand-in for Mono.Android's Java.Lang.String: a java/lang/String of the in-process Java side.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/String", DoNotGenerateAcw = true)]
	public sealed class String : Object, ICharSequence
	{
		public String(string value) : base(JNIEnv.NewString(value), JniHandleOwnership.TransferLocalRef)
		{
		}

		internal String(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
