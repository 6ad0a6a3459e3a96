/*
 * Provides the 3D math value types in Direct3D conventions: vectors, 4x4 matrices, quaternions,
 * planes, rays and bounding volumes. Matrices are stored as sixteen named fields. Transpose,
 * inversion and multiplication copy them into a row-major float array with ToArray, loop over it,
 * and write the results back through Set. BrumeVector.Transform applies a matrix to a point, and
 * the bounding box uses it to move its eight corners. Quaternions become matrices through
 * RotationQuaternion, and Slerp blends two orientations.
 */
using System;

namespace Brume
{
    /// <summary>
    /// 3D vector in Direct3D conventions (row vector, left-handed; Transform multiplies v * M and
    /// divides by w).
    /// </summary>
    public struct BrumeVector
    {
        public float X, Y, Z;

        public static readonly BrumeVector XAXIS = new BrumeVector(1, 0, 0);
        public static readonly BrumeVector YAXIS = new BrumeVector(0, 1, 0);

        public BrumeVector(float x, float y, float z)
        {
            X = x; Y = y; Z = z;
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>
        /// A zero-length vector is left as it is instead of being divided by zero, so it comes back
        /// as (0, 0, 0) rather than NaN components.
        /// </summary>
        public void Normalize()
        {
            float length = Length();
            if (length > 0)
            {
                X /= length; Y /= length; Z /= length;
            }
        }

        /// <summary>
        /// v is a copy of the caller's struct, so the argument stays unchanged and only the
        /// returned copy has unit length.
        /// </summary>
        public static BrumeVector Normalize(BrumeVector v)
        {
            v.Normalize();
            return v;
        }

        /// <summary>
        /// With these axes Cross(XAXIS, YAXIS) gives (0, 0, 1).
        /// </summary>
        public static BrumeVector Cross(BrumeVector a, BrumeVector b)
        {
            return new BrumeVector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static float Dot(BrumeVector a, BrumeVector b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        /// <summary>
        /// Multiplies the row vector (X, Y, Z, 1) by m, so the fourth row acts as translation and
        /// the fourth column yields w.
        /// </summary>
        public static BrumeVector Transform(BrumeVector v, BrumeMatrix m)
        {
            float x = v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41;
            float y = v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42;
            float z = v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43;
            float w = v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + m.M44;
            // Divides by w only when it is neither 0 nor 1. For w = 1, the case of every affine
            // matrix, no division is needed; for w = 0, x, y and z are returned undivided instead
            // of as infinities.
            return w == 0 || w == 1 ? new BrumeVector(x, y, z) : new BrumeVector(x / w, y / w, z / w);
        }

        /// <summary>
        /// t is not clamped: t = 0 gives a, t = 1 gives b, t = 0.5 gives the midpoint, and values
        /// outside 0..1 extrapolate along the line.
        /// </summary>
        public static BrumeVector Lerp(BrumeVector a, BrumeVector b, float t)
        {
            return a + (b - a) * t;
        }

        public static BrumeVector operator +(BrumeVector a, BrumeVector b) { return new BrumeVector(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static BrumeVector operator -(BrumeVector a, BrumeVector b) { return new BrumeVector(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static BrumeVector operator -(BrumeVector a) { return new BrumeVector(-a.X, -a.Y, -a.Z); }
        public static BrumeVector operator *(BrumeVector a, float s) { return new BrumeVector(a.X * s, a.Y * s, a.Z * s); }
        public static BrumeVector operator *(float s, BrumeVector a) { return a * s; }
        public static BrumeVector operator /(BrumeVector a, float s) { return new BrumeVector(a.X / s, a.Y / s, a.Z / s); }
        /// <summary>
        /// Compares the floats exactly, component by component, with no tolerance.
        /// </summary>
        public static bool operator ==(BrumeVector a, BrumeVector b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(BrumeVector a, BrumeVector b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is BrumeVector && this == (BrumeVector)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2); }
        public override string ToString() { return "(" + X + ", " + Y + ", " + Z + ")"; }
    }

    public struct BrumeVector2
    {
        public float X, Y;

        public BrumeVector2(float x, float y)
        {
            X = x; Y = y;
        }
    }

    public struct BrumeVector4
    {
        public float X, Y, Z, W;

        public BrumeVector4(BrumeVector v, float w)
        {
            X = v.X; Y = v.Y; Z = v.Z; W = w;
        }
    }

    /// <summary>
    /// 4x4 matrix in Direct3D conventions: row vectors, translation in the fourth row,
    /// A * B applies A first.
    /// </summary>
    public struct BrumeMatrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        /// <summary>
        /// A new matrix is built from a zeroed struct on every access, so each caller gets its own
        /// copy to change.
        /// </summary>
        public static BrumeMatrix Identity
        {
            get
            {
                BrumeMatrix m = new BrumeMatrix();
                m.M11 = m.M22 = m.M33 = m.M44 = 1;
                return m;
            }
        }

        public static BrumeMatrix Scaling(float x, float y, float z)
        {
            BrumeMatrix m = Identity;
            m.M11 = x; m.M22 = y; m.M33 = z;
            return m;
        }

        /// <summary>Makes this matrix a scaling matrix.</summary>
        public void Scale(float x, float y, float z)
        {
            // Replaces all sixteen fields, so any rotation or translation the matrix held is
            // discarded; the * operator combines transforms instead.
            this = Scaling(x, y, z);
        }

        /// <summary>
        /// With row vectors, a positive angle turns +Y toward +Z: for angle = π/2, (0, 1, 0) times
        /// this matrix gives (0, 0, 1).
        /// </summary>
        public static BrumeMatrix RotationX(float angle)
        {
            BrumeMatrix m = Identity;
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            m.M22 = c; m.M23 = s; m.M32 = -s; m.M33 = c;
            return m;
        }

        /// <summary>
        /// The result is a pure rotation only when q has unit length; Identity gives the identity
        /// matrix.
        /// </summary>
        public static BrumeMatrix RotationQuaternion(BrumeQuaternion q)
        {
            BrumeMatrix m = Identity;
            m.M11 = 1 - 2 * (q.Y * q.Y + q.Z * q.Z);
            m.M12 = 2 * (q.X * q.Y + q.Z * q.W);
            m.M13 = 2 * (q.X * q.Z - q.Y * q.W);
            m.M21 = 2 * (q.X * q.Y - q.Z * q.W);
            m.M22 = 1 - 2 * (q.X * q.X + q.Z * q.Z);
            m.M23 = 2 * (q.Y * q.Z + q.X * q.W);
            m.M31 = 2 * (q.X * q.Z + q.Y * q.W);
            m.M32 = 2 * (q.Y * q.Z - q.X * q.W);
            m.M33 = 1 - 2 * (q.X * q.X + q.Y * q.Y);
            return m;
        }

        public void Transpose()
        {
            // Reads from a copy because Set overwrites fields in place, and without the copy later
            // reads would see entries already swapped. a[c * 4 + r] is the element at row c,
            // column r.
            float[] a = ToArray();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    Set(r, c, a[c * 4 + r]);
        }

        /// <summary>Inverts the matrix in place (Gauss-Jordan); a singular matrix is left as it is.</summary>
        public void Invert()
        {
            // Works on row-major copies: the row operations reduce a to the identity and turn inv
            // into the inverse. The fields are written only at the end, which is why the early
            // return below leaves the matrix unchanged.
            float[] a = ToArray();
            float[] inv = Identity.ToArray();
            for (int col = 0; col < 4; col++)
            {
                // Partial pivoting: the row at or below col with the largest absolute value in
                // this column is swapped up, which limits rounding error.
                int pivot = col;
                for (int r = col + 1; r < 4; r++)
                    if (Math.Abs(a[r * 4 + col]) > Math.Abs(a[pivot * 4 + col])) pivot = r;
                // Only an exactly zero pivot counts as singular; a tiny nonzero pivot still goes
                // ahead.
                if (a[pivot * 4 + col] == 0) return;
                for (int c = 0; c < 4; c++)
                {
                    float t = a[col * 4 + c]; a[col * 4 + c] = a[pivot * 4 + c]; a[pivot * 4 + c] = t;
                    t = inv[col * 4 + c]; inv[col * 4 + c] = inv[pivot * 4 + c]; inv[pivot * 4 + c] = t;
                }
                // Scales the pivot row so its diagonal becomes 1, then subtracts multiples of it
                // from every other row to clear the rest of the column.
                float d = a[col * 4 + col];
                for (int c = 0; c < 4; c++) { a[col * 4 + c] /= d; inv[col * 4 + c] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == col) continue;
                    float f = a[r * 4 + col];
                    for (int c = 0; c < 4; c++) { a[r * 4 + c] -= f * a[col * 4 + c]; inv[r * 4 + c] -= f * inv[col * 4 + c]; }
                }
            }
            for (int i = 0; i < 16; i++) Set(i / 4, i % 4, inv[i]);
        }

        /// <summary>
        /// Entry (r, c) is row r of a dotted with column c of b. With row vectors, v * (a * b)
        /// equals (v * a) * b, so a is applied first.
        /// </summary>
        public static BrumeMatrix operator *(BrumeMatrix a, BrumeMatrix b)
        {
            float[] x = a.ToArray(), y = b.ToArray();
            BrumeMatrix m = new BrumeMatrix();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    m.Set(r, c, x[r * 4] * y[c] + x[r * 4 + 1] * y[4 + c] + x[r * 4 + 2] * y[8 + c] + x[r * 4 + 3] * y[12 + c]);
            return m;
        }

        /// <summary>
        /// Row-major: the element at row r, column c sits at index r * 4 + c, the layout that Set
        /// and the loops above rely on.
        /// </summary>
        private float[] ToArray()
        {
            return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
        }

        /// <summary>
        /// Uses the same row * 4 + col indexing as ToArray; index 15 falls to the default case.
        /// </summary>
        private void Set(int row, int col, float value)
        {
            switch (row * 4 + col)
            {
                case 0: M11 = value; break; case 1: M12 = value; break; case 2: M13 = value; break; case 3: M14 = value; break;
                case 4: M21 = value; break; case 5: M22 = value; break; case 6: M23 = value; break; case 7: M24 = value; break;
                case 8: M31 = value; break; case 9: M32 = value; break; case 10: M33 = value; break; case 11: M34 = value; break;
                case 12: M41 = value; break; case 13: M42 = value; break; case 14: M43 = value; break; default: M44 = value; break;
            }
        }
    }

    public struct BrumeQuaternion
    {
        public float X, Y, Z, W;

        public BrumeQuaternion(float x, float y, float z, float w)
        {
            X = x; Y = y; Z = z; W = w;
        }

        public static BrumeQuaternion Identity
        {
            get { return new BrumeQuaternion(0, 0, 0, 1); }
        }

        /// <summary>
        /// axis is a copy, so normalizing it leaves the caller's vector untouched; a zero axis
        /// stays zero and gives (0, 0, 0, cos(angle / 2)). With the half angle, angle = π about Y
        /// gives (0, 1, 0, 0).
        /// </summary>
        public static BrumeQuaternion RotationAxis(BrumeVector axis, float angle)
        {
            axis.Normalize();
            float s = (float)Math.Sin(angle / 2);
            return new BrumeQuaternion(axis.X * s, axis.Y * s, axis.Z * s, (float)Math.Cos(angle / 2));
        }

        /// <summary>Spherical interpolation along the shorter arc.</summary>
        public static BrumeQuaternion Slerp(BrumeQuaternion a, BrumeQuaternion b, float t)
        {
            float dot = a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W;
            // q and -q give the same rotation, so negating b when the dot product is negative
            // makes the blend take the shorter arc.
            if (dot < 0)
            {
                dot = -dot;
                b = new BrumeQuaternion(-b.X, -b.Y, -b.Z, -b.W);
            }
            float wa = 1 - t, wb = t;
            // Near 1 the angle is tiny and sin(theta) nears zero, so the weights stay linear (1 -
            // t and t) to avoid dividing by it. Otherwise, for dot = 0, theta = π/2 and t = 0.5
            // gives wa = wb ≈ 0.7071.
            if (dot < 0.9995f)
            {
                float theta = (float)Math.Acos(dot), sin = (float)Math.Sin(theta);
                wa = (float)Math.Sin((1 - t) * theta) / sin;
                wb = (float)Math.Sin(t * theta) / sin;
            }
            return new BrumeQuaternion(wa * a.X + wb * b.X, wa * a.Y + wb * b.Y, wa * a.Z + wb * b.Z, wa * a.W + wb * b.W);
        }
    }

    /// <summary>Plane a*x + b*y + c*z + d = 0.</summary>
    public struct BrumePlane
    {
        public float A, B, C, D;

        public BrumePlane(float a, float b, float c, float d)
        {
            A = a; B = b; C = c; D = d;
        }
    }

    public struct BrumeRay
    {
        public BrumeVector Pos;
        public BrumeVector Dir;
    }

    public struct BrumeIntersectionInfo
    {
        public float Dist;
    }

    public class BrumeBoundingSphere
    {
        public BrumeVector Center;
        public float Radius;
        /// <summary>
        /// The constructor sets these equal to the local values, and no method of this class
        /// changes them afterwards.
        /// </summary>
        public BrumeVector TransformedCenter;
        public float TransformedRadius;

        public BrumeBoundingSphere(BrumeVector center, float radius)
        {
            Center = TransformedCenter = center;
            Radius = TransformedRadius = radius;
        }

        public bool IntersectsTransformedSphere(BrumeBoundingSphere other)
        {
            // Only the transformed values are compared, and spheres that just touch count as
            // intersecting: centres 3 apart with radii 1 and 2 give 3 <= 3.
            return (TransformedCenter - other.TransformedCenter).Length() <= TransformedRadius + other.TransformedRadius;
        }
    }

    public class BrumeBoundingBox
    {
        public BrumeVector Min;
        public BrumeVector Max;
        /// <summary>[0] is Min and [1] is Max, as of the last Update.</summary>
        public BrumeVector[] Pts = new BrumeVector[2];
        /// <summary>The eight corners moved by the last Transform.</summary>
        public BrumeVector[] TransformedPts = new BrumeVector[8];

        public BrumeBoundingBox(BrumeVector min, BrumeVector max)
        {
            Min = min;
            Max = max;
            Update();
            // The identity leaves the corners where they are, so TransformedPts holds the box's
            // own eight corners until Transform is called with another matrix.
            Transform(BrumeMatrix.Identity);
        }

        public void Update()
        {
            Pts[0] = Min;
            Pts[1] = Max;
        }

        /// <summary>
        /// Reads Min and Max directly, not Pts, so changes to Min or Max take effect here even
        /// without Update.
        /// </summary>
        public void Transform(BrumeMatrix m)
        {
            for (int i = 0; i < 8; i++)
            {
                // The bits of i pick each axis: bit 0 picks X, bit 1 picks Y and bit 2 picks Z,
                // taking Min when the bit is clear and Max when it is set. For example, i = 5
                // (binary 101) gives (Max.X, Min.Y, Max.Z).
                BrumeVector corner = new BrumeVector((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);
                TransformedPts[i] = BrumeVector.Transform(corner, m);
            }
        }
    }

    public static class BrumeAngle
    {
        public static float ToRadian(float degrees)
        {
            // 180 degrees gives π, and 90 gives π/2.
            return degrees * (float)Math.PI / 180f;
        }
    }

    public static class BrumeTools
    {
        public static readonly BrumeVector Y_AXIS = new BrumeVector(0, 1, 0);
        public static readonly BrumeVector Z_AXIS = new BrumeVector(0, 0, 1);
    }
}
