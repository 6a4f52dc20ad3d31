using System.Collections.Generic;

/// <summary>
/// Shortest distances and routes from one source; only reachable nodes are present.
/// </summary>
public class DistanceMap<T> {
	public Dictionary<T, int> distanceMap = new Dictionary<T, int>();
	/// <summary>
	/// Node -> the nodes from the source to it, the source first.
	/// </summary>
	public Dictionary<T, List<T>> routes = new Dictionary<T, List<T>>();

	/// <summary>
	/// A copy the caller may edit, or null when node is unreachable or the source itself: callers
	/// step to route[1].
	/// </summary>
	public List<T> ComputeRouteTo(T node) {
		List<T> route;
		return routes.TryGetValue(node, out route) && route.Count > 1 ? new List<T>(route) : null;
	}
}
