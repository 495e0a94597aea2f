/*
 * MATLAB-style helpers for the wave-atom code: integer rounding that tolerates floating-point
 * noise, builders for zero- and one-filled Matrix and Vector objects and integer ranges, and
 * complex exponentials for single values and whole vectors. The builders fill elements through
 * 1-based setters, matching the Matrix and Vector indexing used elsewhere.
 */
using System;
using System.Linq;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public static class MatLabFuncs
    {
        public static int Ceil(double num)
        {
            // Values within 1e-5 of the nearest integer snap to it instead of rounding up, so
            // 2.000001 yields 2 rather than 3; Convert.ToInt32 rounds to nearest.
            if (Math.Abs(num - Convert.ToInt32(num)) < 0.00001)
            {
                return Convert.ToInt32(num);
            }
            else
            {
                return Convert.ToInt32(Math.Ceiling(num));
            }
        }

        public static int Floor(double num)
        {
            if (Math.Abs(num - Convert.ToInt32(num)) < 0.00001)
            {
                return Convert.ToInt32(num);
            }
            else
            {
                // For any non-integer x, Ceiling(x) - 1 equals the floor: 2.3 gives 3 - 1 = 2 and
                // -2.3 gives -2 - 1 = -3.
                return Convert.ToInt32(Math.Ceiling(num) - 1);
            }
        }
        //zeros (n1,n2,...,nN, type) 
        public static Matrix Zeros(double n, double m)
        {
            // Convert.ToInt32 rounds to nearest with ties to even, so a size of 2.5 becomes 2 and
            // 3.5 becomes 4.
            return MatLabFuncs.Zeros(Convert.ToInt32(n), Convert.ToInt32(m));
        }

        internal static Vector ComplexExpForVector(Vector vect)
        {
            var results = new Vector(vect.Count);
            for (var i = 1; i <= vect.Count; i++)
            {
                // Every element must be a ComplexValue for this cast to succeed.
                results.SetValue(i, ComplexExp((ComplexValue)vect.Value(i)));
            }

            return results;
        }

        public static Matrix Zeros(int n, int m)
        {
            var results = new Matrix(n, m);
            for(var i = 1; i <= n; i++)
            {
                for(var j = 1; j <= m; j++)
                {
                    results.InitValue(i, j, 0.0);
                }
            }
            return results;
        }

        //创建ones矩阵
        public static Matrix Ones(int n, int m)
        {
            var results = new Matrix(n, m);
            for(var i = 1; i <= n; i++)
            {
                for(var j = 1; j <= m; j++)
                {
                    results.InitValue(i, j, 1.0);
                }
            }
            return results;
        }
        /// <summary>
        /// 创建默认为0值的矩阵
        /// </summary>
        /// <param name="N">列</param>
        /// <returns></returns>
        public static Vector Zeros(int N)
        {
            var results = new Vector(N);
            for (var i = 1; i <= N; i++)
            {
                results.SetValue(i, 0);
            }
            return results;
        }

        /// <summary>
        /// 创建默认为1值矩阵
        /// </summary>
        /// <param name="N"></param>
        /// <returns></returns>
        public static Vector Ones(int N)
        {
            var results = new Vector(N);
            for (var i = 1; i <= N; i++)
            {
                results.SetValue(i, 1);
            }
            return results;
        }

        public static Vector GetNumericVector(int startNum, int endNum)
        {
            // Both ends are included: (3, 5) gives [3, 4, 5], and endNum = startNum - 1 gives a
            // zero-length vector.
            var count = endNum - startNum + 1;
            var vector = new Vector(count);
            for(var i = 1; i <= count; i++)
            {
                vector.SetValue(i, startNum + i - 1);
            }
            return vector;
        }

        public static ComplexValue ComplexExp(ComplexValue value)
        {
            // Only the imaginary part b is read, giving cos(b) + i·sin(b) = e^(i·b); the real part
            // does not affect the result.
            var real = Math.Cos(value.Complex);
            var complexVal = Math.Sin(value.Complex);

            return new ComplexValue(real, complexVal);
        }
    }

}
