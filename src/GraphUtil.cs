using System.Collections.Generic;

public static class GraphUtil {
	/// <summary>
	/// A node for each cell whose cost is not 0; from each node an edge to each neighbour that is a
	/// node, one per step in directionCosts, weighted by the step's cost times the neighbour's cost.
	/// </summary>
	public static Graph<Point2> ConvertToGraph(int[,] cost, Dictionary<Point2, int> directionCosts) {
		var graph = new Graph<Point2>();
		int width = cost.GetLength(0);
		int height = cost.GetLength(1);
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (cost[x, y] != 0) {
					graph.AddNode(new Point2(x, y));
				}
			}
		}
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (cost[x, y] == 0) {
					continue;
				}
				foreach (var step in directionCosts) {
					int nx = x + step.Key.x;
					int ny = y + step.Key.y;
					if (nx >= 0 && ny >= 0 && nx < width && ny < height && cost[nx, ny] != 0) {
						graph.OrderedLink(new Point2(x, y), new Point2(nx, ny), step.Value * cost[nx, ny]);
					}
				}
			}
		}
		return graph;
	}
}
