// Stand-in for the Unity engine (UnityEngine): Matrix4x4 (element access, rows and the inverse).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public struct Matrix4x4 {
		[InlineArray(16)]
		struct Elements { float e; }

		Elements m;

		public float this[int row, int column] {
			get { return m[row * 4 + column]; }
			set { m[row * 4 + column] = value; }
		}

		public Vector4 GetRow(int i) { return new Vector4(this[i, 0], this[i, 1], this[i, 2], this[i, 3]); }

		// Gauss-Jordan elimination with partial pivoting; a singular matrix gives the zero matrix, as in Unity.
		public Matrix4x4 inverse {
			get {
				var a = new double[4, 8];
				for (int r = 0; r < 4; r++) {
					for (int c = 0; c < 4; c++) {
						a[r, c] = this[r, c];
						a[r, c + 4] = r == c ? 1 : 0;
					}
				}
				for (int c = 0; c < 4; c++) {
					int p = c;
					for (int r = c + 1; r < 4; r++) {
						if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
					}
					if (a[p, c] == 0) return new Matrix4x4();
					for (int k = 0; k < 8; k++) (a[c, k], a[p, k]) = (a[p, k], a[c, k]);
					double d = a[c, c];
					for (int k = 0; k < 8; k++) a[c, k] /= d;
					for (int r = 0; r < 4; r++) {
						if (r == c) continue;
						double f = a[r, c];
						for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k];
					}
				}
				var result = new Matrix4x4();
				for (int r = 0; r < 4; r++) {
					for (int c = 0; c < 4; c++) result[r, c] = (float)a[r, c + 4];
				}
				return result;
			}
		}
	}
}
