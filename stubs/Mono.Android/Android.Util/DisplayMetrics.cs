// Stand-in for Mono.Android's Android.Util.DisplayMetrics.
namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; }

		public int HeightPixels { get; set; }

		public float Xdpi { get; set; }

		public float Ydpi { get; set; }
	}
}
