// Stand-in for Mono.Android's Android.Runtime.IJavaObject.
using System;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}
}
