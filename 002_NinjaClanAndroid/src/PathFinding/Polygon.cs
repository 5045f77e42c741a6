using System;
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik.PathFinding
{
	/// <summary>
	/// An obstacle of the walk map: a closed polygon with its bounding box.
	/// </summary>
	public class Polygon
	{
		public List<CCPoint> points = new List<CCPoint>();
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;

		public void addPoint(float x, float y)
		{
			points.Add(new CCPoint(x, y));
			minX = Math.Min(minX, x);
			minY = Math.Min(minY, y);
			maxX = Math.Max(maxX, x);
			maxY = Math.Max(maxY, y);
		}

		public bool pointInside(CCPoint p)
		{
			if (p.X < minX || p.X > maxX || p.Y < minY || p.Y > maxY)
			{
				return false;
			}
			bool inside = false;
			for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
			{
				if ((points[i].Y > p.Y) != (points[j].Y > p.Y) &&
					p.X < (points[j].X - points[i].X) * (p.Y - points[i].Y) / (points[j].Y - points[i].Y) + points[i].X)
				{
					inside = !inside;
				}
			}
			return inside;
		}

		// true when the segment a-b passes through the polygon (crosses an edge or runs inside it)
		public bool blocksSegment(CCPoint a, CCPoint b)
		{
			if (Math.Max(a.X, b.X) < minX || Math.Min(a.X, b.X) > maxX || Math.Max(a.Y, b.Y) < minY || Math.Min(a.Y, b.Y) > maxY)
			{
				return false;
			}
			for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
			{
				if (segmentsCross(a, b, points[j], points[i]))
				{
					return true;
				}
			}
			return pointInside(new CCPoint((a.X + b.X) / 2, (a.Y + b.Y) / 2));
		}

		static bool segmentsCross(CCPoint a, CCPoint b, CCPoint c, CCPoint d)
		{
			float d1 = cross(c, d, a), d2 = cross(c, d, b), d3 = cross(a, b, c), d4 = cross(a, b, d);
			return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
		}

		static float cross(CCPoint o, CCPoint p, CCPoint q)
		{
			return (p.X - o.X) * (q.Y - o.Y) - (p.Y - o.Y) * (q.X - o.X);
		}
	}
}
