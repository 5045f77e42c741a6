// Stand-in for Mono.Android's Java.Lang.Double (java/lang/Double, a boxed double).
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Double", DoNotGenerateAcw = true)]
	public sealed class Double : Object
	{
		public Double(double value) : base(JavaVM.NewValue("java/lang/Double", value).Handle, JniHandleOwnership.TransferLocalRef)
		{
		}

		internal Double(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
