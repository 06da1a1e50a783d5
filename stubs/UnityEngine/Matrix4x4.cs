// Plain stand-in for the engine: a 4x4 float matrix (transforms, GUI matrix, shader parameters).
using System;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A 4x4 matrix. Field mRC is row R, column C; points are column vectors (M * p), so the translation is
    /// in m03, m13, m23. Flat index order is column-major (index = row + 4 * column).
    /// </summary>
    public struct Matrix4x4
    {
        /// <summary>Row 0, column 0.</summary>
        public float m00;
        /// <summary>Row 1, column 0.</summary>
        public float m10;
        /// <summary>Row 2, column 0.</summary>
        public float m20;
        /// <summary>Row 3, column 0.</summary>
        public float m30;
        /// <summary>Row 0, column 1.</summary>
        public float m01;
        /// <summary>Row 1, column 1.</summary>
        public float m11;
        /// <summary>Row 2, column 1.</summary>
        public float m21;
        /// <summary>Row 3, column 1.</summary>
        public float m31;
        /// <summary>Row 0, column 2.</summary>
        public float m02;
        /// <summary>Row 1, column 2.</summary>
        public float m12;
        /// <summary>Row 2, column 2.</summary>
        public float m22;
        /// <summary>Row 3, column 2.</summary>
        public float m32;
        /// <summary>Row 0, column 3.</summary>
        public float m03;
        /// <summary>Row 1, column 3.</summary>
        public float m13;
        /// <summary>Row 2, column 3.</summary>
        public float m23;
        /// <summary>Row 3, column 3.</summary>
        public float m33;

        /// <summary>Element at the given row and column (0..3 each).</summary>
        public float this[int row, int column]
        {
            get
            {
                CheckIndex(row, column);
                return Get(row + column * 4);
            }
            set
            {
                CheckIndex(row, column);
                Set(row + column * 4, value);
            }
        }

        private static void CheckIndex(int row, int column)
        {
            if ((uint)row > 3 || (uint)column > 3)
                throw new IndexOutOfRangeException("Invalid matrix index!");
        }

        private float Get(int i)
        {
            switch (i)
            {
                case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                case 12: return m03; case 13: return m13; case 14: return m23; default: return m33;
            }
        }

        private void Set(int i, float v)
        {
            switch (i)
            {
                case 0: m00 = v; break; case 1: m10 = v; break; case 2: m20 = v; break; case 3: m30 = v; break;
                case 4: m01 = v; break; case 5: m11 = v; break; case 6: m21 = v; break; case 7: m31 = v; break;
                case 8: m02 = v; break; case 9: m12 = v; break; case 10: m22 = v; break; case 11: m32 = v; break;
                case 12: m03 = v; break; case 13: m13 = v; break; case 14: m23 = v; break; default: m33 = v; break;
            }
        }

        /// <summary>The identity matrix.</summary>
        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

        /// <summary>Translation, then rotation, then scale as one matrix: T * R * S (scale applies first to a point).</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            float x = q.x, y = q.y, z = q.z, w = q.w;
            float n = x * x + y * y + z * z + w * w;
            float k = n > 0f ? 2f / n : 0f;
            Matrix4x4 m;
            m.m00 = (1f - k * (y * y + z * z)) * s.x;
            m.m10 = (k * (x * y + z * w)) * s.x;
            m.m20 = (k * (x * z - y * w)) * s.x;
            m.m30 = 0f;
            m.m01 = (k * (x * y - z * w)) * s.y;
            m.m11 = (1f - k * (x * x + z * z)) * s.y;
            m.m21 = (k * (y * z + x * w)) * s.y;
            m.m31 = 0f;
            m.m02 = (k * (x * z + y * w)) * s.z;
            m.m12 = (k * (y * z - x * w)) * s.z;
            m.m22 = (1f - k * (x * x + y * y)) * s.z;
            m.m32 = 0f;
            m.m03 = pos.x;
            m.m13 = pos.y;
            m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        /// <summary>The inverse matrix (all zeros when the matrix cannot be inverted).</summary>
        public Matrix4x4 inverse
        {
            get
            {
                var a = new double[16];
                for (int i = 0; i < 16; i++) a[i] = Get(i);
                // Cofactor expansion on the column-major array a[row + 4 * col].
                double A(int r, int c) => a[r + 4 * c];
                var inv = new double[16];
                for (int r = 0; r < 4; r++)
                    for (int c = 0; c < 4; c++)
                    {
                        // inv[r][c] = cofactor(c, r) / det
                        inv[r + 4 * c] = Cofactor(A, c, r);
                    }
                double det = 0;
                for (int c = 0; c < 4; c++) det += A(0, c) * Cofactor(A, 0, c);
                Matrix4x4 m = default;
                if (Math.Abs(det) < 1e-30) return m;
                for (int i = 0; i < 16; i++) m.Set(i, (float)(inv[i] / det));
                return m;
            }
        }

        private static double Cofactor(Func<int, int, double> A, int row, int col)
        {
            int[] rs = new int[3], cs = new int[3];
            for (int i = 0, k = 0; i < 4; i++) if (i != row) rs[k++] = i;
            for (int i = 0, k = 0; i < 4; i++) if (i != col) cs[k++] = i;
            double minor =
                A(rs[0], cs[0]) * (A(rs[1], cs[1]) * A(rs[2], cs[2]) - A(rs[1], cs[2]) * A(rs[2], cs[1]))
              - A(rs[0], cs[1]) * (A(rs[1], cs[0]) * A(rs[2], cs[2]) - A(rs[1], cs[2]) * A(rs[2], cs[0]))
              + A(rs[0], cs[2]) * (A(rs[1], cs[0]) * A(rs[2], cs[1]) - A(rs[1], cs[1]) * A(rs[2], cs[0]));
            return ((row + col) & 1) == 0 ? minor : -minor;
        }

        /// <summary>Transforms a point with the full matrix, dividing by the resulting w.</summary>
        public Vector3 MultiplyPoint(Vector3 p)
        {
            float x = m00 * p.x + m01 * p.y + m02 * p.z + m03;
            float y = m10 * p.x + m11 * p.y + m12 * p.z + m13;
            float z = m20 * p.x + m21 * p.y + m22 * p.z + m23;
            float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
            if (w == 0f) return new Vector3(x, y, z);
            return new Vector3(x / w, y / w, z / w);
        }

        /// <summary>Transforms a point with the top three rows only (no projection): fast for affine matrices.</summary>
        public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
            m00 * p.x + m01 * p.y + m02 * p.z + m03,
            m10 * p.x + m11 * p.y + m12 * p.z + m13,
            m20 * p.x + m21 * p.y + m22 * p.z + m23);

        /// <summary>Transforms a direction: rotation and scale, no translation.</summary>
        public Vector3 MultiplyVector(Vector3 v) => new Vector3(
            m00 * v.x + m01 * v.y + m02 * v.z,
            m10 * v.x + m11 * v.y + m12 * v.z,
            m20 * v.x + m21 * v.y + m22 * v.z);

        /// <summary>Matrix product a * b (b applies first to a point).</summary>
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 m = default;
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++) sum += a.Get(r + 4 * k) * b.Get(k + 4 * c);
                    m.Set(r + 4 * c, sum);
                }
            return m;
        }

        /// <summary>Four lines, one per row, elements tab-separated with five decimals.</summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    if (c > 0) sb.Append('\t');
                    sb.Append(Get(r + 4 * c).ToString("F5", CultureInfo.InvariantCulture));
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }
    }
}
