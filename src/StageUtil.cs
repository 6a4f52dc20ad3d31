using UnityEngine;

/// <summary>
/// World positions of the grid: one unit per cell, centred on the origin the camera looks at.
/// </summary>
public static class StageUtil {
	/// <summary>
	/// Units stand this far in front of the cells (the camera looks along +z).
	/// </summary>
	const float unitDepth = -0.5f;

	public static Vector3 CellPosition(int x, int y) {
		return new Vector3(x - (Constants.stageWidth - 1) / 2f, y - (Constants.stageHeight - 1) / 2f, 0);
	}

	public static Vector3 UnitPosition(int x, int y) {
		return CellPosition(x, y) + new Vector3(0, 0, unitDepth);
	}
}
