// Stand-in for Mono.Android's Android.Runtime.JavaSet<T> conversions: a java/util/HashSet holding the .NET collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
	public static class JavaSet<T>
	{
		public static IntPtr ToLocalJniHandle(ICollection<T> items) => items == null ? IntPtr.Zero : JavaVM.NewValue("java/util/HashSet", items).Handle;

		public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle == IntPtr.Zero)
				return null;
			object value = JavaVM.Get(handle).Value;
			return value as ICollection<T> ?? new HashSet<T>(((IEnumerable)value).Cast<object>().Select(x => (T)JavaVM.ToManaged(x, typeof(T))));
		}
	}
}
