// Stand-in for Mono.Android's Java.Lang.Boolean (java/lang/Boolean, a boxed bool).
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Boolean", DoNotGenerateAcw = true)]
	public sealed class Boolean : Object
	{
		public Boolean(bool value) : base(JavaVM.NewValue("java/lang/Boolean", value).Handle, JniHandleOwnership.TransferLocalRef)
		{
		}

		internal Boolean(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
