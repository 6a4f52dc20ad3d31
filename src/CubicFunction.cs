/*
 * Holds a cubic f(x) = ax³ + bx² + cx + d and gives its value and slope at any x. It can also
 * build one from four conditions by solving a 4×4 linear system with a matrix inverse. Each
 * condition is either a point the curve passes through or a slope given at some x.
 */
using UnityEngine;

[System.Serializable]
public class CubicFunction {
    public float a;
    public float b;
    public float c;
    public float d;

    public float Evaluate(float x) {
        return a * x * x * x + b * x * x + c * x + d;
    }

    public float Velocity(float x) {
        return 3 * a * x * x + 2 * b * x + c;
    }

    /**
     *  @brief 3点の値と1つの微分値とを元に3次関数を求める
     */
    public static CubicFunction Process3PointsAndVelocity (Vector2 p, Vector2 q, Vector2 r, Vector2 v) {
        // Each row holds the coefficients of a, b, c, d in one condition. A point gives [x³, x²,
        // x, 1] = y, and the slope v.y at v.x gives [3x², 2x, 1, 0] = v.y. p.x, q.x and r.x must
        // differ, or the system has no unique solution.
        Matrix4x4 left = new Matrix4x4 ();

        left [0, 0] = p.x * p.x * p.x;
        left [0, 1] = p.x * p.x;
        left [0, 2] = p.x;
        left [0, 3] = 1;

        left [1, 0] = q.x * q.x * q.x;
        left [1, 1] = q.x * q.x;
        left [1, 2] = q.x;
        left [1, 3] = 1;

        left [2, 0] = r.x * r.x * r.x;
        left [2, 1] = r.x * r.x;
        left [2, 2] = r.x;
        left [2, 3] = 1;

        left [3, 0] = 3 * v.x * v.x;
        left [3, 1] = 2 * v.x;
        left [3, 2] = 1;
        left [3, 3] = 0;

        Vector4 right = new Vector4 (p.y, q.y, r.y, v.y);

        // Each row of the inverse dotted with right yields one coefficient. Example: (0,0), (1,1),
        // (2,8) with slope 0 at x = 0 give a = 1 and b = c = d = 0, which is x³.
        Matrix4x4 inverse = left.inverse;

        return new CubicFunction () {
            a = Vector4.Dot (inverse.GetRow (0), right),
            b = Vector4.Dot (inverse.GetRow (1), right),
            c = Vector4.Dot (inverse.GetRow (2), right),
            d = Vector4.Dot (inverse.GetRow (3), right)
        };
    }

    /**
     *  @brief 3次関数のうち値と微分値とが分かっているという情報を２つ元に3次関数を求める
     */
    public static CubicFunction Process2PointsAnd2Velocities (Vector2 p, Vector2 q, Vector2 u, Vector2 v) {
        // Example: value 0 at 0, value 1 at 1 and slope 0 at both ends give a = -2, b = 3, c = d =
        // 0. p.x must differ from q.x, and u.x from v.x.
        Matrix4x4 left = new Matrix4x4 ();

        left [0, 0] = p.x * p.x * p.x;
        left [0, 1] = p.x * p.x;
        left [0, 2] = p.x;
        left [0, 3] = 1;

        left [1, 0] = q.x * q.x * q.x;
        left [1, 1] = q.x * q.x;
        left [1, 2] = q.x;
        left [1, 3] = 1;

        left [2, 0] = 3 * u.x * u.x;
        left [2, 1] = 2 * u.x;
        left [2, 2] = 1;
        left [2, 3] = 0;

        left [3, 0] = 3 * v.x * v.x;
        left [3, 1] = 2 * v.x;
        left [3, 2] = 1;
        left [3, 3] = 0;


        Vector4 right = new Vector4 (p.y, q.y, u.y, v.y);

        Matrix4x4 inverse = left.inverse;

        return new CubicFunction () {
            a = Vector4.Dot (inverse.GetRow (0), right),
            b = Vector4.Dot (inverse.GetRow (1), right),
            c = Vector4.Dot (inverse.GetRow (2), right),
            d = Vector4.Dot (inverse.GetRow (3), right)
        };

    }
}
