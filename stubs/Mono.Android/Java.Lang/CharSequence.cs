// Stand-in for Mono.Android's Java.Lang.CharSequence helpers.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public static class CharSequence
	{
		public static IntPtr ToLocalJniHandle(ICharSequence value) => JNIEnv.ToLocalJniHandle(value);

		public static IntPtr ToLocalJniHandle(string value) => JNIEnv.NewString(value);
	}
}
