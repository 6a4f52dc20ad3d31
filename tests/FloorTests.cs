/*
 * Builds 300 floors from stage 1 of the registered content, set up with each floor type, and
 * checks every one: a 6x7 grid of floor and that type's obstacles, rooms all floor, player, goal,
 * items and every enemy cell on distinct floor cells, the boss only on the last floor, exactly one
 * key, and every floor cell reachable from the start by orthogonal steps. The random seed is the
 * floor type's number, so each case repeats exactly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FloorTests {
	[Theory]
	[InlineData(FloorType.WallOnly, CellType.Wall, CellType.Wall)]
	[InlineData(FloorType.HoleOnly, CellType.Hole, CellType.Hole)]
	[InlineData(FloorType.WallOrHole, CellType.Wall, CellType.Hole)]
	public void FloorsArePlayableWithNothingOverlapping(FloorType floorType, CellType obstacle1, CellType obstacle2) {
		var entity = ProgressContent.Register();
		var stage = entity.stages[1];
		stage.floorType = floorType;
		stage.floorCount = 3;
		stage.enemyTypes = new[] { EnemyType.Zako0, EnemyType.Zako1 };
		stage.enemyCount = 3;
		stage.itemTypes = new[] { ItemType.Potion, ItemType.AttackUp };
		stage.itemCount = 2;
		stage.hasBoss = true;
		stage.boss = EnemyType.Boss0;
		UnityEngine.Random.InitState((int)floorType);
		var bigEnemies = 0;
		for (int i = 0; i < 300; i++) {
			// n cycles 0, 1, 2, so each of the three floors is built 100 times and only n == 2,
			// the last, must hold the boss.
			int n = i % stage.floorCount;
			var floor = stage.BuildFloor(n);
			var cells = floor.cells;
			Assert.Equal((6, 7), (cells.GetLength(0), cells.GetLength(1)));
			foreach (var cell in cells) {
				Assert.Contains(cell, new[] { CellType.Floor, obstacle1, obstacle2 });
			}
			Assert.All(floor.rooms, r => Assert.True(Covered(r).All(p => cells[p.x, p.y] == CellType.Floor)));

			// Every thing's cells; a 2x2 enemy covers four.
			var things = new List<Point2> { floor.playerPosition, floor.goalPosition };
			things.AddRange(floor.items.Keys);
			foreach (var enemy in floor.enemies) {
				int size = entity.enemies[enemy.Value].GetComponent<Enemy>().size;
				// A 2x2 enemy adds 1; more than 200 over 300 floors shows large enemies are placed
				// often.
				bigEnemies += size - 1;
				things.AddRange(Covered(new IntRect(enemy.Key.x, enemy.Key.y, size, size)));
			}
			Assert.Equal(things.Count, things.Distinct().Count());
			Assert.All(things, p => Assert.Equal(CellType.Floor, cells[p.x, p.y]));
			Assert.Equal(n == 2, floor.enemies.ContainsValue(EnemyType.Boss0));
			Assert.Single(floor.items, item => item.Value == ItemType.Key);

			// Orthogonal steps from the start reach every floor cell, the key and the goal with them.
			var reached = new HashSet<Point2> { floor.playerPosition };
			var queue = new Queue<Point2>(reached);
			while (queue.Count > 0) {
				var p = queue.Dequeue();
				foreach (var next in new[] { new Point2(p.x + 1, p.y), new Point2(p.x - 1, p.y), new Point2(p.x, p.y + 1), new Point2(p.x, p.y - 1) }) {
					// reached.Add is false for a cell already seen, so each cell is queued once.
					if (next.x >= 0 && next.x < 6 && next.y >= 0 && next.y < 7 && cells[next.x, next.y] == CellType.Floor && reached.Add(next)) {
						queue.Enqueue(next);
					}
				}
			}
			Assert.Equal(cells.Cast<CellType>().Count(c => c == CellType.Floor), reached.Count);
		}
		Assert.True(bigEnemies > 200);
	}

	/// <summary>
	/// Inclusive bounds: IntRect(2,3,2,2) gives (2,3), (2,4), (3,3), (3,4).
	/// </summary>
	static IEnumerable<Point2> Covered(IntRect r) {
		for (int x = r.xMin; x <= r.xMax; x++) {
			for (int y = r.yMin; y <= r.yMax; y++) {
				yield return new Point2(x, y);
			}
		}
	}
}
