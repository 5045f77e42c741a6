// Stand-in for AndroidX.Core.Content.ContextCompat: the device's granted permissions (none on a fresh install).
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static HashSet<string> GrantedPermissions { get; } = new HashSet<string>();

		public static Permission CheckSelfPermission(Context context, string permission)
		{
			lock (GrantedPermissions)
				return GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
		}
	}
}
