// Stand-in for Mono.Android's Android.Views.Display: a screen of a settable size (default 1280x720 at 160 dpi).
using Android.Util;

namespace Android.Views
{
	public class Display : Java.Lang.Object
	{
		public static int ScreenWidth { get; set; } = 1280;

		public static int ScreenHeight { get; set; } = 720;

		public static float ScreenDpi { get; set; } = 160;

		public void GetMetrics(DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = ScreenWidth;
			outMetrics.HeightPixels = ScreenHeight;
			outMetrics.Xdpi = ScreenDpi;
			outMetrics.Ydpi = ScreenDpi;
		}
	}
}
