// Stand-in for Mono.Android's Java.Util.Date (java/util/Date; its value is a DateTime).
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Util
{
	[Register("java/util/Date", DoNotGenerateAcw = true)]
	public class Date : Java.Lang.Object
	{
		public Date(DateTime value) : base(JavaVM.NewValue("java/util/Date", value).Handle, JniHandleOwnership.TransferLocalRef)
		{
		}

		protected Date(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public DateTime Value => (DateTime)JavaVM.Get(Handle).Value;
	}
}
