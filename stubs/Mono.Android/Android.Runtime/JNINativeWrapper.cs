// Stand-in for Mono.Android's Android.Runtime.JNINativeWrapper: in process the marshal delegate is called as it is.
using System;

namespace Android.Runtime
{
	public static class JNINativeWrapper
	{
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}
}
