/*
 * Starts a battle in this process through SlipTests.Begin and Program.Run, then reads and replaces
 * Battle's private fields by reflection to set up each case. One test swaps the room list to show
 * that a sleeping enemy wakes only when the player shares its room. The other puts a flying and a
 * walking enemy on free floor and compares the route graphs built for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// Enemy turns in a battle as the host starts it, in this process.
/// </summary>
public class EnemyTurnTests {
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	[Fact]
	public void SleepingEnemyWakesWhenThePlayerIsInItsRoom() {
		SlipTests.Begin("battle", "1", "1");
		Program.Run("wait 2");
		var battle = Battle.Instance;
		var player = (JALTATOR.Player)typeof(Battle).GetField("player", Private).GetValue(battle);
		var rooms = typeof(Battle).GetField("rooms", Private);
		var enemy = UnityEngine.Object.FindObjectOfType<Enemy>();
		// With no rooms the player is in none, so the turn must leave the enemy asleep; StepAway
		// keeps it two cells off, so nearness can't wake it either.
		rooms.SetValue(battle, new List<IntRect>());
		enemy.Sleep = true;
		StepAway(battle, player, enemy);
		Assert.True(enemy.Sleep);
		// One room over the whole stage holds both, so the next turn wakes it.
		rooms.SetValue(battle, new List<IntRect> { new IntRect(0, 0, Constants.stageWidth, Constants.stageHeight) });
		StepAway(battle, player, enemy);
		Assert.False(enemy.Sleep);
	}

	[Fact]
	public void EnemiesRouteByHowTheyMove() {
		SlipTests.Begin("battle", "5", "1");
		Program.Run("wait 2");
		var battle = Battle.Instance;
		var cells = battle.Cells.Cast<Cell>().ToList();
		// Floor cells with no unit on them; the ghost and the zako take the first two.
		var free = cells.Where(c => c.type == CellType.Floor && battle.FindUnitByPosition(new IntRect(c.Position.x, c.Position.y, 1, 1), null) == null).ToList();
		var ghost = battle.CreateEnemy(EnemyType.Ghost0, free[0].Position);
		var zako = battle.CreateEnemy(EnemyType.Zako0, free[1].Position);
		var holes = cells.Where(c => c.type == CellType.Hole).Select(c => c.Position).ToList();
		var walls = cells.Where(c => c.type == CellType.Wall).Select(c => c.Position).ToList();
		var flying = battle.Create8DirectionsRouteGraphWithUnit(ghost).ComputeDistancesFrom(ghost.position.Center);
		Assert.Contains(holes, flying.distanceMap.ContainsKey);
		Assert.DoesNotContain(walls, flying.distanceMap.ContainsKey);
		// Flying routes cross holes and take diagonal steps, but never enter walls.
		Assert.Contains(flying.routes.Values, r => Diagonal(r).Any(d => d));
		Assert.True(zako.fourDirectionsMove);
		var walking = battle.Create4DirectionsRouteGraphWithUnit(zako).ComputeDistancesFrom(zako.position.Center);
		Assert.DoesNotContain(holes, walking.distanceMap.ContainsKey);
		Assert.True(walking.routes.Count > 1);
		Assert.All(walking.routes.Values, r => Assert.DoesNotContain(true, Diagonal(r)));
	}

	/// <summary>
	/// True for each step that changes both coordinates: (1,1) to (2,2) is diagonal, (1,1) to (2,1)
	/// is not.
	/// </summary>
	static IEnumerable<bool> Diagonal(List<Point2> route) {
		return route.Zip(route.Skip(1), (a, b) => a.x != b.x && a.y != b.y);
	}

	// The player steps to the free neighbouring cell farthest from the enemy, and the turn runs.
	static void StepAway(Battle battle, JALTATOR.Player player, Enemy enemy) {
		var to = battle.ComputePlayerMovableCell()
			.Where(c => Distance(c, player.position.Center) == 1 && battle.FindUnitByPosition(new IntRect(c.x, c.y, 1, 1), player) == null)
			.OrderByDescending(c => Distance(c, enemy.position.Center)).First();
		// The enemy must stay at least two cells away after the step, so only the room decides
		// whether it wakes.
		Assert.True(Distance(to, enemy.position.Center) >= 2);
		Program.Run($"cell {to.x} {to.y}");
		Program.Run("wait 1");
		Assert.Equal(to, player.position.Center);
	}

	/// <summary>
	/// Chebyshev distance, so a diagonal neighbour is 1 and (0,0) to (2,1) gives 2.
	/// </summary>
	static int Distance(Point2 a, Point2 b) {
		return Math.Max(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y));
	}
}
