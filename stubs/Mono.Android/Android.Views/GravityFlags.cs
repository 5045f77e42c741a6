// Stand-in for Mono.Android's Android.Views.GravityFlags.
using System;

namespace Android.Views
{
	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		CenterHorizontal = 1,
		Top = 48,
	}
}
