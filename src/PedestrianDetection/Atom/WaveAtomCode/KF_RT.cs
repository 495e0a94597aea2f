using System;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public static class KF_RT
    {
        /// <summary>
        /// Builds exp(-i*w/2) * exp(i*Anu) * g(pw*(w - pi*(n+0.5))) element-wise. For n = 0, Anu =
        /// pi/4 and pw = 1, so g is sampled at w - pi/2.
        /// </summary>
        internal static Vector kf_rt(Vector w, int n)
        {
            var G_rt = MatLabFuncs.Zeros(w.Length);
            var Anu = (double)0.5 * Math.PI * (n + (double)0.5);
            // Alternates the sign of g's argument: +1 for even n, -1 for odd n.
            var pw_Anu = Math.Pow(-1, n);

            var matrix_1 = w.GetMultipleVector(0.5);

            var matrix_2 = matrix_1.GetMultipleComplexVector(new ComplexValue(0, -1));

            var matrix_3 = MatLabFuncs.ComplexExpForVector(matrix_2);

            var matrix_4 = MatLabFuncs.ComplexExp(new ComplexValue(0, Anu));


            var matrix_5 = w.GetAddVector(-1 * Math.PI * (n + 0.5));
            var matrix_6 = matrix_5.GetMultipleVector(pw_Anu);

            var matrix_7 = G.g(matrix_6);
            var matrix_8 = matrix_7.GetMultipleComplexVector(matrix_4);

            G_rt = Vector.GetElementsMultFor2Vectors(matrix_3, matrix_8);
            return G_rt;
        }
    }
}
