// Stand-in for Mono.Android's Android.Graphics.Color: an opaque RGB colour.
namespace Android.Graphics
{
	public struct Color
	{
		public Color(int r, int g, int b)
		{
			R = (byte)r;
			G = (byte)g;
			B = (byte)b;
			A = 255;
		}

		public byte R { get; }

		public byte G { get; }

		public byte B { get; }

		public byte A { get; }
	}
}
