/*
 * Finds a cheapest path between two node indices of a Graph with A*. The constructor sizes the
 * per-node lists to the node count and runs the whole search, so getPath works right after
 * construction. Each step pops the node with the lowest F_Cost from a queue that reads F_Cost
 * live, fixes that node's arriving edge in SPT, and relaxes its edges into SF.
 */
using System;
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik.PathFinding
{
    class AstarAlgorithm : IDisposable
    {
		public Graph graph;
		public List<GraphEdge> SPT; // shortest path tree
		public List<float> G_Cost; // cost of path from start node to node[i]
		public List<float> F_Cost; // cost of path using heuristic
		public List<GraphEdge> SF;	// search frontier
		public int source;
		public int target;

		public AstarAlgorithm(Graph _graph, int _source, int _target)
		{
			graph = _graph;
			source = _source;
			target = _target;
			SPT = new List<GraphEdge>();
			G_Cost = new List<float>();
			F_Cost = new List<float>();
			SF = new List<GraphEdge>();

			for (int i = 0; i < graph.nodes.Count; i++)
			{
				G_Cost.Add(0);
				F_Cost.Add(0);
				SPT.Add(null);
				SF.Add(null);
			}
			search();
		}

		void search()
		{
			IndexedPriorityQueue pq = new IndexedPriorityQueue(F_Cost);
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
					// With a target below 0 the heuristic is 0, so the search never stops early
					// and explores everything reachable. Otherwise h is the straight-line distance
					// to the target, for example 5 for a node 3 and 4 units away.
					float hCost = target < 0 ? 0 : (graph.nodes[edge.to].pos - graph.nodes[target].pos).Length;
					float gCost = G_Cost[nextClosestNode] + edge.cost;
					if (SF[edge.to] == null)
					{
						F_Cost[edge.to] = gCost + hCost;
						G_Cost[edge.to] = gCost;
						pq.insert(edge.to);
						SF[edge.to] = edge;
					}
					else if ((gCost < G_Cost[edge.to]) && SPT[edge.to] == null)
					{
						// A cheaper route to a node that is still on the frontier replaces its
						// costs and its arriving edge; nodes already fixed in SPT keep theirs.
						F_Cost[edge.to] = gCost + hCost;
						G_Cost[edge.to] = gCost;
						pq.reorderUp();
						SF[edge.to] = edge;
					}
				}
			}
		}

		public StackList<int> getPath()
		{
			StackList<int> path = new StackList<int>();
			// Returns an empty path when the target is negative or was never reached; a target
			// equal to the source passes this check.
			if (target < 0 || (target != source && SPT[target] == null))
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
			G_Cost.Clear();
			F_Cost.Clear();
		}
	}
}
