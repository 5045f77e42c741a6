// Stand-in for Cocos2D-XNA's CCColor3B: an RGB colour.
namespace Cocos2D
{
	public struct CCColor3B
	{
		public static readonly CCColor3B White = new CCColor3B(255, 255, 255);
		public static readonly CCColor3B Black = new CCColor3B(0, 0, 0);

		public byte R;
		public byte G;
		public byte B;

		public CCColor3B(byte r, byte g, byte b)
		{
			R = r;
			G = g;
			B = b;
		}

		public static bool operator ==(CCColor3B a, CCColor3B b) { return a.R == b.R && a.G == b.G && a.B == b.B; }
		public static bool operator !=(CCColor3B a, CCColor3B b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is CCColor3B && this == (CCColor3B)obj; }
		public override int GetHashCode() { return (R << 16) | (G << 8) | B; }
	}
}
