// Stand-in for Cocos2D-XNA's CCPoint: a 2D point/vector with the maths the game uses.
using System;
using Microsoft.Xna.Framework;

namespace Cocos2D
{
	public struct CCPoint : IEquatable<CCPoint>
	{
		public static readonly CCPoint Zero = new CCPoint(0, 0);

		public float X;
		public float Y;

		public CCPoint(float x, float y)
		{
			X = x;
			Y = y;
		}

		public CCPoint(CCPoint point)
		{
			X = point.X;
			Y = point.Y;
		}

		public CCPoint(Vector2 vector)
		{
			X = vector.X;
			Y = vector.Y;
		}

		public float Length { get { return (float)Math.Sqrt(X * X + Y * Y); } }
		public static float Distance(CCPoint a, CCPoint b) { return (a - b).Length; }
		// Rotates v around pivot by angle radians (counter-clockwise).
		public static CCPoint RotateByAngle(CCPoint v, CCPoint pivot, float angle)
		{
			CCPoint r = v - pivot;
			float cos = (float)Math.Cos(angle);
			float sin = (float)Math.Sin(angle);
			return new CCPoint(pivot.X + r.X * cos - r.Y * sin, pivot.Y + r.X * sin + r.Y * cos);
		}

		public static float ToAngle(CCPoint v) { return (float)Math.Atan2(v.Y, v.X); }
		public static CCPoint operator +(CCPoint a, CCPoint b) { return new CCPoint(a.X + b.X, a.Y + b.Y); }
		public static CCPoint operator -(CCPoint a, CCPoint b) { return new CCPoint(a.X - b.X, a.Y - b.Y); }
		public static CCPoint operator *(CCPoint a, CCPoint b) { return new CCPoint(a.X * b.X, a.Y * b.Y); }
		public static CCPoint operator +(CCPoint a, CCSize b) { return new CCPoint(a.X + b.Width, a.Y + b.Height); }
		public static CCPoint operator -(CCPoint a, CCSize b) { return new CCPoint(a.X - b.Width, a.Y - b.Height); }
		public static CCPoint operator *(CCPoint a, float f) { return new CCPoint(a.X * f, a.Y * f); }
		public static CCPoint operator /(CCPoint a, float f) { return new CCPoint(a.X / f, a.Y / f); }
		public static CCPoint operator -(CCPoint a) { return new CCPoint(-a.X, -a.Y); }
		public static bool operator ==(CCPoint a, CCPoint b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(CCPoint a, CCPoint b) { return !(a == b); }
		public bool Equals(CCPoint other) { return this == other; }
		public override bool Equals(object obj) { return obj is CCPoint && this == (CCPoint)obj; }
		public override int GetHashCode() { return HashCode.Combine(X, Y); }
		public override string ToString() { return "(" + X + ", " + Y + ")"; }
	}
}
