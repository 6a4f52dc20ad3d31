/*
 * Rebuilds route graphs from small character grids with GraphUtil.ConvertToGraph and checks what
 * ComputeDistancesFrom and ComputeRouteTo return for wall corners, occupied cells, unreachable
 * targets and a 2x2 mover. Straight steps weigh 100 and diagonals 110. The last test checks the
 * adjacency rule built from IntRect.NearestPointTo.
 */
using System.Collections.Generic;
using Xunit;

public class GraphTests {
	// The route graph as Battle.CreateRouteGraphWithUnit builds it. rows[y][x]: '.' floor, '#' wall,
	// 'u' floor holding another unit (1x1 mover only).
	static Graph<Point2> Routes(int size, params string[] rows) {
		int w = rows[0].Length, h = rows.Length;
		var cost = new int[w, h];
		for (int x = 0; x < w; x++) {
			for (int y = 0; y < h; y++) {
				cost[x, y] = rows[y][x] == '#' ? 0 : rows[y][x] == 'u' ? 101 : 1;
			}
		}
		if (size == 2) {
			var land = (int[,])cost.Clone();
			for (int x = 0; x < w; x++) {
				for (int y = 0; y < h; y++) {
					// For a 2x2 mover each cell stands for the block it tops and lefts: the
					// product of its four cells is 0 if any is a wall, and the last column and row
					// are 0 because the block would leave the grid.
					cost[x, y] = x < w - 1 && y < h - 1 ? land[x, y] * land[x + 1, y] * land[x, y + 1] * land[x + 1, y + 1] : 0;
				}
			}
		}
		var directions = new Dictionary<Point2, int>();
		for (int dx = -1; dx <= 1; dx++) {
			for (int dy = -1; dy <= 1; dy++) {
				if (dx != 0 || dy != 0) {
					directions.Add(new Point2(dx, dy), dx != 0 && dy != 0 ? 110 : 100);
				}
			}
		}
		var graph = GraphUtil.ConvertToGraph(cost, directions);
		for (int x = 0; x < w; x++) {
			for (int y = 0; y < h; y++) {
				if (rows[y][x] == '#') {
					// Unlinks the four diagonal pairs around a wall so no diagonal step cuts its
					// corner; for a wall at (1,0) the pair (0,0) and (1,1) loses its link.
					graph.DoubleOrderedUnlink(new Point2(x + 1, y), new Point2(x, y + 1));
					graph.DoubleOrderedUnlink(new Point2(x, y + 1), new Point2(x - 1, y));
					graph.DoubleOrderedUnlink(new Point2(x - 1, y), new Point2(x, y - 1));
					graph.DoubleOrderedUnlink(new Point2(x, y - 1), new Point2(x + 1, y));
				}
			}
		}
		return graph;
	}

	static List<Point2> Path(params int[] xy) {
		var path = new List<Point2>();
		for (int i = 0; i < xy.Length; i += 2) {
			path.Add(new Point2(xy[i], xy[i + 1]));
		}
		return path;
	}

	[Fact]
	public void DiagonalStepPastWallCornerIsBlocked() {
		var map = Routes(1,
			".#",
			"..").ComputeDistancesFrom(new Point2(0, 0));
		Assert.Equal(Path(0, 0, 0, 1, 1, 1), map.ComputeRouteTo(new Point2(1, 1)));
		// Two straight steps, 200, instead of one diagonal of 110, because the diagonal passes the
		// wall's corner.
		Assert.Equal(200, map.distanceMap[new Point2(1, 1)]);
	}

	[Fact]
	public void OccupiedCellIsAvoidedYetReachable() {
		var map = Routes(1,
			"...",
			".u.",
			"...").ComputeDistancesFrom(new Point2(0, 1));
		var route = map.ComputeRouteTo(new Point2(2, 1));
		Assert.Equal(3, route.Count);
		Assert.NotEqual(new Point2(1, 1), route[1]);
		Assert.Equal(Path(0, 1, 1, 1), map.ComputeRouteTo(new Point2(1, 1)));
		// Callers edit the route they get (Battle drops the start).
		route.RemoveAt(0);
		// Each call returns a new list, so removing from an earlier route leaves later ones whole.
		Assert.Equal(new Point2(0, 1), map.ComputeRouteTo(new Point2(2, 1))[0]);
	}

	[Fact]
	public void UnreachableCellsGiveNull() {
		var map = Routes(1,
			".#.",
			"#..").ComputeDistancesFrom(new Point2(0, 0));
		// The start (0,0) is boxed in by walls at (1,0) and (0,1), and the diagonal to (1,1)
		// passes both corners, so nothing can be reached.
		Assert.Null(map.ComputeRouteTo(new Point2(1, 1)));
		Assert.Null(map.ComputeRouteTo(new Point2(1, 0)));
		Assert.False(map.distanceMap.ContainsKey(new Point2(2, 1)));
		// The start itself has no route either.
		Assert.Null(map.ComputeRouteTo(new Point2(0, 0)));
	}

	[Fact]
	public void DoubleSizeUnitStandsOnlyWhereItsBlockIsFloor() {
		var map = Routes(2,
			"....",
			"...#",
			"....").ComputeDistancesFrom(new Point2(0, 0));
		// The wall at (3,1) rules out the blocks at (2,0) and (2,1), leaving the four listed.
		Assert.True(new HashSet<Point2>(Path(0, 0, 1, 0, 0, 1, 1, 1)).SetEquals(map.distanceMap.Keys));
	}

	[Fact]
	public void NearestPointsTellAdjacency() {
		var enemy = new IntRect(2, 2, 2, 2);
		Assert.True(Adjacent(new IntRect(1, 1, 1, 1), enemy));
		Assert.True(Adjacent(new IntRect(4, 3, 1, 1), enemy));
		Assert.False(Adjacent(new IntRect(5, 3, 1, 1), enemy));
		Assert.False(Adjacent(new IntRect(2, 5, 1, 1), enemy));
	}

	// As Battle wakes a sleeping enemy.
	static bool Adjacent(IntRect player, IntRect enemy) {
		// The player's cell nearest the enemy, then the enemy's cell nearest that: for (4,3)
		// against the block (2,2) to (3,3) these are (4,3) and (3,3), one apart, so adjacent;
		// (5,3) is two apart.
		Point2 p = player.NearestPointTo(enemy);
		Point2 e = enemy.NearestPointTo(p);
		return System.Math.Abs(p.x - e.x) <= 1 && System.Math.Abs(p.y - e.y) <= 1;
	}
}
