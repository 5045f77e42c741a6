// Stand-in for Mono.Android's Android.OS.Bundle (android/os/Bundle; its value is a string-keyed dictionary).
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Android.OS
{
	[Register("android/os/Bundle", DoNotGenerateAcw = true)]
	public sealed class Bundle : Java.Lang.Object
	{
		public Bundle() : base(JavaVM.NewValue("android/os/Bundle", new Dictionary<string, object>()).Handle, JniHandleOwnership.TransferLocalRef)
		{
		}

		internal Bundle(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
