using System.Collections.Generic;

/// <summary>
/// One generated floor of a stage: cells by [x, y], rooms, start, goal, and what stands where.
/// </summary>
public class Floor {
	public CellType[,] cells;
	public List<IntRect> rooms = new List<IntRect>();
	public Point2 playerPosition;
	public Point2 goalPosition;
	/// <summary>
	/// By the lower-left cell; a 2x2 enemy covers (x..x+1, y..y+1).
	/// </summary>
	public Dictionary<Point2, EnemyType> enemies = new Dictionary<Point2, EnemyType>();
	public Dictionary<Point2, ItemType> items = new Dictionary<Point2, ItemType>();
}
