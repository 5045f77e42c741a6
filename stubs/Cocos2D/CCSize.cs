// Stand-in for Cocos2D-XNA's CCSize: a width and a height.
using System;

namespace Cocos2D
{
	public struct CCSize : IEquatable<CCSize>
	{
		public static readonly CCSize Zero = new CCSize(0, 0);

		public float Width;
		public float Height;

		public CCSize(float width, float height)
		{
			Width = width;
			Height = height;
		}

		public static CCSize operator *(CCSize s, float f) { return new CCSize(s.Width * f, s.Height * f); }
		public static CCSize operator /(CCSize s, float f) { return new CCSize(s.Width / f, s.Height / f); }
		public static bool operator ==(CCSize a, CCSize b) { return a.Width == b.Width && a.Height == b.Height; }
		public static bool operator !=(CCSize a, CCSize b) { return !(a == b); }
		public bool Equals(CCSize other) { return this == other; }
		public override bool Equals(object obj) { return obj is CCSize && this == (CCSize)obj; }
		public override int GetHashCode() { return HashCode.Combine(Width, Height); }
		public override string ToString() { return Width + " x " + Height; }
	}
}
