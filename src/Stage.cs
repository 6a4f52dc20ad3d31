using System;
using System.Linq;
using UnityEngine;

public class Stage : ScriptableObject {
	public int id;
	public AreaType area;
	public string displayName;
	public int floorCount;
	public FloorType floorType;
	public EnemyType[] enemyTypes = new EnemyType[0];
	/// <summary>
	/// Enemies on the first floor; each later floor has one more.
	/// </summary>
	public int enemyCount;
	public ItemType[] itemTypes = new ItemType[0];
	public int itemCount;
	/// <summary>
	/// When set, the boss waits on the last floor.
	/// </summary>
	public bool hasBoss;
	public EnemyType boss;

	public string DisplayName { get { return displayName; } }
	public int FloorCount { get { return floorCount; } }
	public bool IsFinal { get { return id == Entity.Instance.stages.Keys.Max(); } }

	/// <summary>
	/// A fresh random floor (n from 0): rooms of floor joined by corridors, the rest wall or hole.
	/// Rooms and corridors are joined orthogonally, so every floor cell is reachable from the start.
	/// </summary>
	public Floor BuildFloor(int n) {
		for (int attempt = 0; attempt < 100; attempt++) {
			var floor = TryBuildFloor(n);
			if (floor != null) {
				return floor;
			}
		}
		throw new InvalidOperationException("no floor fits stage " + id);
	}

	Floor TryBuildFloor(int n) {
		int w = Constants.stageWidth, h = Constants.stageHeight;
		var floor = new Floor();
		floor.cells = new CellType[w, h];
		for (int x = 0; x < w; x++) {
			for (int y = 0; y < h; y++) {
				floor.cells[x, y] = Obstacle();
			}
		}

		// Two or three rooms of 2x2 to 4x4 that do not overlap (they may touch).
		for (int i = 0; i < 30 && floor.rooms.Count < 3; i++) {
			int rw = UnityEngine.Random.Range(2, 5), rh = UnityEngine.Random.Range(2, 5);
			var room = new IntRect(UnityEngine.Random.Range(0, w - rw + 1), UnityEngine.Random.Range(0, h - rh + 1), rw, rh);
			if (!floor.rooms.Any(r => r.Overlaps(room))) {
				floor.rooms.Add(room);
			}
		}
		if (floor.rooms.Count < 2) {
			return null;
		}
		foreach (var room in floor.rooms) {
			Carve(floor.cells, room);
		}
		for (int i = 1; i < floor.rooms.Count; i++) {
			Point2 a = floor.rooms[i - 1].Center, b = floor.rooms[i].Center;
			var corner = UnityEngine.Random.Range(0, 2) == 0 ? new Point2(b.x, a.y) : new Point2(a.x, b.y);
			Carve(floor.cells, Span(a, corner));
			Carve(floor.cells, Span(corner, b));
		}

		var taken = new bool[w, h];
		var all = new IntRect(0, 0, w, h);
		var last = floor.rooms[floor.rooms.Count - 1];
		floor.playerPosition = Take(floor, taken, floor.rooms[0], 1, null);
		floor.goalPosition = Take(floor, taken, last, 1, null);
		var key = Take(floor, taken, floor.rooms[UnityEngine.Random.Range(1, floor.rooms.Count)], 1, null);
		if (floor.playerPosition == null || floor.goalPosition == null || key == null) {
			return null;
		}
		floor.items.Add(key, ItemType.Key);

		// Enemies start out of the player's reach: not on the cells around the start.
		var start = floor.playerPosition;
		Func<IntRect, bool> away = r => !new IntRect(start.x - 1, start.y - 1, 3, 3).Overlaps(r);
		// The boss first, as it must be there; then 2x2 enemies before the 1x1 ones fill the floor.
		var types = Enumerable.Range(0, enemyTypes.Length > 0 ? enemyCount + n : 0)
			.Select(i => enemyTypes[UnityEngine.Random.Range(0, enemyTypes.Length)]).OrderByDescending(Size).ToList();
		bool withBoss = hasBoss && n == floorCount - 1;
		if (withBoss) {
			types.Insert(0, boss);
		}
		foreach (var type in types) {
			var p = Take(floor, taken, all, Size(type), away);
			if (p != null) {
				floor.enemies.Add(p, type);
			} else if (withBoss && type == boss) {
				return null;
			}
		}
		for (int i = 0; i < itemCount && itemTypes.Length > 0; i++) {
			var p = Take(floor, taken, all, 1, null);
			if (p != null) {
				floor.items.Add(p, itemTypes[UnityEngine.Random.Range(0, itemTypes.Length)]);
			}
		}
		return floor;
	}

	CellType Obstacle() {
		if (floorType == FloorType.WallOrHole) {
			return UnityEngine.Random.Range(0, 2) == 0 ? CellType.Wall : CellType.Hole;
		}
		return floorType == FloorType.HoleOnly ? CellType.Hole : CellType.Wall;
	}

	static int Size(EnemyType type) {
		return Entity.Instance.enemies[type].GetComponent<Enemy>().size;
	}

	static IntRect Span(Point2 a, Point2 b) {
		return new IntRect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(a.x - b.x) + 1, Math.Abs(a.y - b.y) + 1);
	}

	static void Carve(CellType[,] cells, IntRect r) {
		for (int x = r.xMin; x <= r.xMax; x++) {
			for (int y = r.yMin; y <= r.yMax; y++) {
				cells[x, y] = CellType.Floor;
			}
		}
	}

	/// <summary>
	/// A random free size x size block of floor whose lower-left cell lies in area, marked taken;
	/// null when none fits.
	/// </summary>
	static Point2 Take(Floor floor, bool[,] taken, IntRect area, int size, Func<IntRect, bool> fits) {
		int w = taken.GetLength(0), h = taken.GetLength(1);
		var candidates = (from x in Enumerable.Range(area.x, area.width)
			from y in Enumerable.Range(area.y, area.height)
			let r = new IntRect(x, y, size, size)
			where r.xMax < w && r.yMax < h && Free(floor, taken, r) && (fits == null || fits(r))
			select r).ToList();
		if (candidates.Count == 0) {
			return null;
		}
		var chosen = candidates[UnityEngine.Random.Range(0, candidates.Count)];
		for (int x = chosen.xMin; x <= chosen.xMax; x++) {
			for (int y = chosen.yMin; y <= chosen.yMax; y++) {
				taken[x, y] = true;
			}
		}
		return new Point2(chosen.x, chosen.y);
	}

	static bool Free(Floor floor, bool[,] taken, IntRect r) {
		for (int x = r.xMin; x <= r.xMax; x++) {
			for (int y = r.yMin; y <= r.yMax; y++) {
				if (floor.cells[x, y] != CellType.Floor || taken[x, y]) {
					return false;
				}
			}
		}
		return true;
	}
}
