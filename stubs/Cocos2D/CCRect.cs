// Stand-in for Cocos2D-XNA's CCRect: origin (bottom-left) and size.
namespace Cocos2D
{
	public struct CCRect
	{
		public static readonly CCRect Zero = new CCRect(0, 0, 0, 0);

		public CCPoint Origin;
		public CCSize Size;

		public CCRect(float x, float y, float width, float height)
		{
			Origin = new CCPoint(x, y);
			Size = new CCSize(width, height);
		}

		public float MinX { get { return Origin.X; } }
		public float MinY { get { return Origin.Y; } }
		public float MaxX { get { return Origin.X + Size.Width; } }
		public float MaxY { get { return Origin.Y + Size.Height; } }
		public float MidX { get { return Origin.X + Size.Width / 2; } }
		public float MidY { get { return Origin.Y + Size.Height / 2; } }
		public CCPoint Center { get { return new CCPoint(MidX, MidY); } }
		public bool ContainsPoint(CCPoint point) { return point.X >= MinX && point.X <= MaxX && point.Y >= MinY && point.Y <= MaxY; }
		public bool IntersectsRect(CCRect rect) { return !(MaxX < rect.MinX || rect.MaxX < MinX || MaxY < rect.MinY || rect.MaxY < MinY); }
		public override string ToString() { return "(" + Origin.X + ", " + Origin.Y + ", " + Size.Width + ", " + Size.Height + ")"; }
	}
}
