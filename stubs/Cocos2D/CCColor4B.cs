// Stand-in for Cocos2D-XNA's CCColor4B: an RGBA colour.
namespace Cocos2D
{
	public struct CCColor4B
	{
		public byte R;
		public byte G;
		public byte B;
		public byte A;

		public CCColor4B(byte r, byte g, byte b) : this(r, g, b, 255) { }

		public CCColor4B(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
	}
}
