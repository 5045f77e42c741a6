// Stand-in for Mono.Android's Android.Manifest permission names.
namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string GetAccounts = "android.permission.GET_ACCOUNTS";
		}
	}
}
