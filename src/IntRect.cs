/// <summary>
/// A rectangle of grid cells; xMax and yMax are the last cells inside it.
/// </summary>
public struct IntRect {
	public int x;
	public int y;
	public int width;
	public int height;

	public IntRect(int x, int y, int width, int height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public int xMin { get { return x; } }
	public int yMin { get { return y; } }
	public int xMax { get { return x + width - 1; } }
	public int yMax { get { return y + height - 1; } }

	/// <summary>
	/// A new point each call (callers edit it); for an even size the lower-left of the middle cells.
	/// </summary>
	public Point2 Center {
		get { return new Point2(x + (width - 1) / 2, y + (height - 1) / 2); }
	}

	public bool Contains(int px, int py) {
		return px >= xMin && px <= xMax && py >= yMin && py <= yMax;
	}

	public bool Overlaps(IntRect other) {
		return other.xMin <= xMax && other.xMax >= xMin && other.yMin <= yMax && other.yMax >= yMin;
	}

	/// <summary>
	/// The cell of this rectangle nearest to other; where they overlap on an axis, the first shared cell.
	/// </summary>
	public Point2 NearestPointTo(IntRect other) {
		return new Point2(Clamp(other.xMin, other.xMax, xMin, xMax), Clamp(other.yMin, other.yMax, yMin, yMax));
	}

	public Point2 NearestPointTo(Point2 p) {
		return NearestPointTo(new IntRect(p.x, p.y, 1, 1));
	}

	static int Clamp(int otherMin, int otherMax, int min, int max) {
		if (otherMax < min) {
			return min;
		}
		if (otherMin > max) {
			return max;
		}
		return System.Math.Max(min, otherMin);
	}
}
