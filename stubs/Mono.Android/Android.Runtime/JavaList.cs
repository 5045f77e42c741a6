// Stand-in for Mono.Android's Android.Runtime.JavaList<T> conversions: a java/util/ArrayList holding the .NET list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
	public static class JavaList<T>
	{
		public static IntPtr ToLocalJniHandle(IList<T> items) => items == null ? IntPtr.Zero : JavaVM.NewValue("java/util/ArrayList", items).Handle;

		public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle == IntPtr.Zero)
				return null;
			object value = JavaVM.Get(handle).Value;
			return value as IList<T> ?? ((IEnumerable)value).Cast<object>().Select(x => (T)JavaVM.ToManaged(x, typeof(T))).ToList();
		}
	}
}
