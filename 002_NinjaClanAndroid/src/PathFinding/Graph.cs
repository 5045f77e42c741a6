/*
 * Holds an undirected weighted graph for the path searches. Nodes are stored by index with their
 * positions, and each node has its own edge list, kept parallel to nodes by addNode. addEdge
 * stores both directions of every edge.
 */
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik.PathFinding
{
    /// <summary>
    /// Graphs for path-finding algorithms.
    /// </summary>
    public class Graph
    {
		public List<GraphNode> nodes;
		public List<List<GraphEdge>> edges;

		public Graph()
		{
			nodes = new List<GraphNode>();
			edges = new List<List<GraphEdge>>();
		}

		/// <summary>
		/// Copies into g, not from it: g gets the same GraphNode and GraphEdge objects but its own
		/// lists, so changing g's lists leaves this graph unchanged.
		/// </summary>
		public void clone(Graph g)
		{
			g.nodes.Clear();
			g.edges.Clear();
			g.nodes.AddRange(nodes);
			foreach (List<GraphEdge> es in edges) g.edges.Add(new List<GraphEdge>(es));
		}

		public GraphEdge getEdge(int from, int to)
		{
			List<GraphEdge> es = edges[from];
			for (int i = 0; i < es.Count; i++)
			{
				if (es[i].to == to)
				{
					return es[i];
				}
			}
			return null;
		}

		public int addNode(GraphNode node)
		{
			nodes.Add(node);
			edges.Add(new List<GraphEdge>());
			return 0;
		}

		/// <summary>
		/// Each direction is added only when it is missing, so adding an edge again, or adding its
		/// reverse, changes nothing; the reverse edge gets the same cost.
		/// </summary>
		public void addEdge(GraphEdge edge)
		{
			if (getEdge(edge.from, edge.to) == null)
			{
				edges[edge.from].Add(edge);
			}
			if (getEdge(edge.to, edge.from) == null)
			{
				edges[edge.to].Add(new GraphEdge(edge.to, edge.from, edge.cost));
			}
		}
	}

	public class GraphEdge
	{
		public int from;
		public int to;
		public float cost;

		public GraphEdge(int _from, int _to, float _cost = 1)
		{
			from = _from;
			to = _to;
			cost = _cost;
		}

		public GraphEdge clone()
		{
			return new GraphEdge(from, to, cost);
		}
	}

	public class GraphNode
	{
		public CCPoint pos;

		public GraphNode(CCPoint _pos)
		{
			pos = _pos;
		}

		public GraphNode clone()
		{
			return new GraphNode(new CCPoint(pos.X, pos.Y));
		}
	}
}
