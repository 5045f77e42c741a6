using System;
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik.PathFinding
{
	/// <summary>
	/// The walk map of a level: obstacle polygons, extra walk points (vertices) and the graph that links
	/// every point that can see another. calculatePath searches it with A*.
	/// </summary>
	public class PolygonMap
	{
		const float NodeOffset = 4f;

		public List<Polygon> polygons = new List<Polygon>();
		public List<CCPoint> vertices = new List<CCPoint>();
		public Graph mainwalkgraph = new Graph();
		public Graph walkgraph = new Graph();
		float width;
		float height;

		// width/height bound the map's nodes to [0,width]x[0,height]; 0 means unbounded
		public PolygonMap(float _width, float _height)
		{
			width = _width;
			height = _height;
		}

		public void createGraph()
		{
			mainwalkgraph = new Graph();
			List<CCPoint> points = new List<CCPoint>(vertices);
			foreach (Polygon polygon in polygons)
			{
				int count = polygon.points.Count;
				for (int i = 0; i < count; i++)
				{
					// push each corner out along its bisector; corners that point inwards end up inside and drop out
					CCPoint corner = polygon.points[i];
					CCPoint toCorner = normalize(corner - polygon.points[(i + count - 1) % count]);
					CCPoint fromCorner = normalize(polygon.points[(i + 1) % count] - corner);
					CCPoint outward = normalize(toCorner - fromCorner);
					if (outward != CCPoint.Zero)
					{
						points.Add(corner + outward * NodeOffset);
					}
				}
			}

			foreach (CCPoint point in points)
			{
				if ((width <= 0 || (point.X >= 0 && point.X <= width)) && (height <= 0 || (point.Y >= 0 && point.Y <= height)) && !insideAny(point))
				{
					mainwalkgraph.addNode(new GraphNode(point));
				}
			}

			for (int i = 0; i < mainwalkgraph.nodes.Count; i++)
			{
				for (int j = i + 1; j < mainwalkgraph.nodes.Count; j++)
				{
					CCPoint a = mainwalkgraph.nodes[i].pos;
					CCPoint b = mainwalkgraph.nodes[j].pos;
					if (inLineOfSight(a, b))
					{
						mainwalkgraph.addEdge(new GraphEdge(i, j, (b - a).Length));
					}
				}
			}
		}

		/// <summary>
		/// Node indexes into walkgraph from 'from' (index 0) to 'to' (index 1), using only the map nodes inside bounds.
		/// A single entry means no path was found.
		/// </summary>
		public StackList<int> calculatePath(CCPoint from, CCPoint to, CCRect bounds)
		{
			walkgraph = new Graph();
			walkgraph.addNode(new GraphNode(from));
			walkgraph.addNode(new GraphNode(to));

			if (inLineOfSight(from, to))
			{
				walkgraph.addEdge(new GraphEdge(0, 1, (to - from).Length));
			}
			else
			{
				Dictionary<int, int> map = new Dictionary<int, int>();
				for (int i = 0; i < mainwalkgraph.nodes.Count; i++)
				{
					if (bounds.ContainsPoint(mainwalkgraph.nodes[i].pos))
					{
						map[i] = walkgraph.nodes.Count;
						walkgraph.addNode(mainwalkgraph.nodes[i].clone());
					}
				}
				foreach (KeyValuePair<int, int> pair in map)
				{
					foreach (GraphEdge edge in mainwalkgraph.edges[pair.Key])
					{
						if (map.ContainsKey(edge.to))
						{
							walkgraph.addEdge(new GraphEdge(pair.Value, map[edge.to], edge.cost));
						}
					}
					CCPoint pos = walkgraph.nodes[pair.Value].pos;
					if (inLineOfSight(from, pos))
					{
						walkgraph.addEdge(new GraphEdge(0, pair.Value, (pos - from).Length));
					}
					if (inLineOfSight(pos, to))
					{
						walkgraph.addEdge(new GraphEdge(pair.Value, 1, (to - pos).Length));
					}
				}
			}

			using (AstarAlgorithm astar = new AstarAlgorithm(walkgraph, 0, 1))
			{
				return astar.getPath();
			}
		}

		public void CleanUp()
		{
			polygons.Clear();
			vertices.Clear();
			mainwalkgraph = new Graph();
			walkgraph = new Graph();
		}

		bool insideAny(CCPoint point)
		{
			foreach (Polygon polygon in polygons)
			{
				if (polygon.pointInside(point))
				{
					return true;
				}
			}
			return false;
		}

		bool inLineOfSight(CCPoint a, CCPoint b)
		{
			foreach (Polygon polygon in polygons)
			{
				if (polygon.blocksSegment(a, b))
				{
					return false;
				}
			}
			return true;
		}

		static CCPoint normalize(CCPoint p)
		{
			float length = (float)Math.Sqrt(p.X * p.X + p.Y * p.Y);
			return length == 0 ? CCPoint.Zero : p / length;
		}
	}
}
