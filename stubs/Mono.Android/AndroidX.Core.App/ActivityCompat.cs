// Stand-in for AndroidX.Core.App.ActivityCompat: a permission request is recorded; no dialog is shown, so nothing is granted.
using System.Collections.Generic;
using Android.App;
using AndroidX.Core.Content;

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		public static List<string> RequestedPermissions { get; } = new List<string>();

		public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
		{
			lock (RequestedPermissions)
				return RequestedPermissions.Contains(permission) && !ContextCompat.GrantedPermissions.Contains(permission);
		}

		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
		{
			lock (RequestedPermissions)
				RequestedPermissions.AddRange(permissions);
		}
	}
}
