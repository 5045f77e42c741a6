// Stand-in for Mono.Android's Android.Content.Res.Configuration (android/content/res/Configuration): the host's
// window has a keyboard, so the device reports a full (QWERTY) one.
using Android.Runtime;

namespace Android.Content.Res
{
	[Register("android/content/res/Configuration", DoNotGenerateAcw = true)]
	public class Configuration : Java.Lang.Object
	{
		public KeyboardType Keyboard { get; set; } = KeyboardType.Qwerty;
	}
}
