// Stand-in for Mono.Android's Android.Content.Res.Resources (android/content/res/Resources): the device's configuration.
using Android.Runtime;

namespace Android.Content.Res
{
	[Register("android/content/res/Resources", DoNotGenerateAcw = true)]
	public class Resources : Java.Lang.Object
	{
		public Configuration Configuration { get; } = new Configuration();
	}
}
