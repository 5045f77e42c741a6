// Stand-in for Mono.Android's Android.Locations.Location (android/location/Location).
using System;
using Android.Runtime;

namespace Android.Locations
{
	[Register("android/location/Location", DoNotGenerateAcw = true)]
	public class Location : Java.Lang.Object
	{
		protected Location(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
