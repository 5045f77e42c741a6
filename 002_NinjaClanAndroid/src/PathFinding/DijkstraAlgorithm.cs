/*
 * Finds a cheapest path between two node indices of a Graph with Dijkstra's search, run entirely
 * in the constructor. The queue reads cost2Node live. Each pop fixes a node's arriving edge in SPT
 * and stops at the target; otherwise it relaxes the node's edges into SF, taking cheaper routes
 * only for nodes not yet fixed.
 */
using System;
using System.Collections.Generic;

namespace SyteVik.PathFinding
{
    class DijkstraAlgorithm : IDisposable
    {
		public Graph graph;
		public List<GraphEdge> SPT; // shortest path tree
		public List<float> cost2Node;
		public List<GraphEdge> SF;	// search frontier
		public int source;
		public int target;

		public DijkstraAlgorithm(Graph _graph, int _source, int _target)
		{
			graph = _graph;
			source = _source;
			target = _target;
			SPT = new List<GraphEdge>();
			cost2Node = new List<float>();
			SF = new List<GraphEdge>();

			for (int i = 0; i < graph.nodes.Count; i++)
			{
				cost2Node.Add(0);
				SPT.Add(null);
				SF.Add(null);
			}
			search();
		}

		void search()
		{
			IndexedPriorityQueue pq = new IndexedPriorityQueue(cost2Node);
			pq.insert(source);
			while (!pq.isEmpty())
			{
				int nextClosestNode = pq.pop();
				SPT[nextClosestNode] = SF[nextClosestNode];
				if (nextClosestNode == target)
				{
					return;
				}
				foreach (GraphEdge edge in graph.edges[nextClosestNode])
				{
					// Example: a node reached at cost 3 through an edge of cost 2 offers 5 to its
					// neighbour, which keeps it if the neighbour is new or currently costs more.
					float newCost = cost2Node[nextClosestNode] + edge.cost;
					if (SF[edge.to] == null)
					{
						cost2Node[edge.to] = newCost;
						pq.insert(edge.to);
						SF[edge.to] = edge;
					}
					else if (newCost < cost2Node[edge.to] && SPT[edge.to] == null)
					{
						cost2Node[edge.to] = newCost;
						pq.reorderUp();
						SF[edge.to] = edge;
					}
				}
			}
		}

		public StackList<int> getPath()
		{
			StackList<int> path = new StackList<int>();
			// Empty when the target is negative or has no arriving edge in SPT.
			if (target < 0 || SPT[target] == null)
			{
				return path;
			}
			int nd = target;
			path.Push(nd);
			while ((nd != source) && (SPT[nd] != null))
			{
				nd = SPT[nd].from;
				path.Push(nd);
			}
			path.Reverse();
			return path;
		}

		public void Dispose()
		{
			graph = null;
			SPT.Clear();
			SF.Clear();
			cost2Node.Clear();
        }
    }
}
