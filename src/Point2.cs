/// <summary>
/// A grid cell or a step between cells. A class so that it can be unset (null); equal by value so
/// that it serves as a dictionary key.
/// </summary>
public class Point2 {
	public int x;
	public int y;

	public Point2(int x, int y) {
		this.x = x;
		this.y = y;
	}

	public override bool Equals(object obj) {
		var p = obj as Point2;
		return p != null && p.x == x && p.y == y;
	}

	public override int GetHashCode() {
		return x * 7919 + y;
	}
}
