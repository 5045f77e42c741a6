// Stand-in for Mono.Android's Android.Runtime.JavaDictionary<K,V> conversions: a java/util/HashMap holding the .NET dictionary.
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
	public static class JavaDictionary<K, V>
	{
		public static IntPtr ToLocalJniHandle(IDictionary<K, V> items) => items == null ? IntPtr.Zero : JavaVM.NewValue("java/util/HashMap", items).Handle;

		public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle == IntPtr.Zero)
				return null;
			object value = JavaVM.Get(handle).Value;
			if (value is IDictionary<K, V> same)
				return same;
			Dictionary<K, V> result = new Dictionary<K, V>();
			foreach (DictionaryEntry e in (IDictionary)value)
				result[(K)JavaVM.ToManaged(e.Key, typeof(K))] = (V)JavaVM.ToManaged(e.Value, typeof(V));
			return result;
		}
	}
}
