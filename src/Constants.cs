using UnityEngine;

public static class Constants {
	public const int stageWidth = 6;
	public const int stageHeight = 7;
	public const int maxLevel = 99;
	/// <summary>
	/// Depth scale of cells and cell overlays.
	/// </summary>
	public const float cellAspect = 1f;
	public static readonly Color movableCellColor = new Color(0.3f, 0.7f, 1f, 0.4f);
	/// <summary>
	/// Experience for defeating an enemy, indexed by enemy level 1..99 (entry 0 unused).
	/// </summary>
	public static readonly int[] enemyExperiences = Table(level => 2 * level);
	/// <summary>
	/// Total experience needed to reach each level 1..99 (entry 0 unused): 0, 10, 40, 90, ...
	/// </summary>
	public static readonly int[] levelExperiences = Table(level => 10 * (level - 1) * (level - 1));

	static int[] Table(System.Func<int, int> f) {
		var table = new int[maxLevel + 1];
		for (int i = 1; i <= maxLevel; i++) {
			table[i] = f(i);
		}
		return table;
	}
}
