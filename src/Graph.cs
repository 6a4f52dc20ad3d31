using System.Collections.Generic;

/// <summary>
/// A directed graph with weighted edges, for shortest routes over the grid.
/// </summary>
public class Graph<T> {
	List<T> nodes = new List<T>();
	Dictionary<T, Dictionary<T, int>> edges = new Dictionary<T, Dictionary<T, int>>();

	public void AddNode(T node) {
		if (!edges.ContainsKey(node)) {
			nodes.Add(node);
			edges.Add(node, new Dictionary<T, int>());
		}
	}

	/// <summary>
	/// The edge from -> to, both already nodes.
	/// </summary>
	public void OrderedLink(T from, T to, int weight) {
		edges[from][to] = weight;
	}

	/// <summary>
	/// Removes a -> b and b -> a where they exist; either may be no node at all.
	/// </summary>
	public void DoubleOrderedUnlink(T a, T b) {
		if (edges.ContainsKey(a)) {
			edges[a].Remove(b);
		}
		if (edges.ContainsKey(b)) {
			edges[b].Remove(a);
		}
	}

	/// <summary>
	/// Dijkstra from source. Ties go to the node added first, so routes are the same every run.
	/// A source that is no node reaches nothing.
	/// </summary>
	public DistanceMap<T> ComputeDistancesFrom(T source) {
		var result = new DistanceMap<T>();
		if (!edges.ContainsKey(source)) {
			return result;
		}
		var done = new HashSet<T>();
		result.distanceMap[source] = 0;
		result.routes[source] = new List<T>() { source };
		while (true) {
			bool found = false;
			T current = default(T);
			int best = 0;
			foreach (var node in nodes) {
				int d;
				if (!done.Contains(node) && result.distanceMap.TryGetValue(node, out d) && (!found || d < best)) {
					found = true;
					current = node;
					best = d;
				}
			}
			if (!found) {
				return result;
			}
			done.Add(current);
			foreach (var edge in edges[current]) {
				int d;
				if (!result.distanceMap.TryGetValue(edge.Key, out d) || best + edge.Value < d) {
					result.distanceMap[edge.Key] = best + edge.Value;
					var route = new List<T>(result.routes[current]);
					route.Add(edge.Key);
					result.routes[edge.Key] = route;
				}
			}
		}
	}
}
