// Stand-in for Mono.Android's Java.Lang.Class (java/lang/Class; its value is the JavaClass).
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Class", DoNotGenerateAcw = true)]
	public sealed class Class : Object
	{
		internal Class(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public string Name => ((Java.Interop.JavaClass)JavaVM.Get(Handle).Value).Name.Replace('/', '.');
	}
}
