/*
 * Builds a complex vector from w and an integer n: each entry is exp(-i·w/2) times exp(i·Anu)
 * times the result of G.g on w shifted by π(n+0.5), sign-flipped when n is odd.
 */
using System;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public static class KF_RT
    {
        internal static Vector kf_rt(Vector w, int n)
        {
            var G_rt = MatLabFuncs.Zeros(w.Length);
            // For n = 0 this gives Anu = π/4 and pw_Anu = 1; for n = 1, Anu = 3π/4 and pw_Anu =
            // -1.
            var Anu = 0.5 * Math.PI * (n + 0.5);
            var pw_Anu = Math.Pow(-1, n);

            var halfW = w.GetMultipleVector(0.5);

            var phaseArg = halfW.GetMultipleComplexVector(new ComplexValue(0, -1));

            var phaseShift = MatLabFuncs.ComplexExpForVector(phaseArg);

            var anuPhase = MatLabFuncs.ComplexExp(new ComplexValue(0, Anu));


            var shiftedW = w.GetAddVector(-1 * Math.PI * (n + 0.5));
            var signedW = shiftedW.GetMultipleVector(pw_Anu);

            var window = G.g(signedW);
            var rotatedWindow = window.GetMultipleComplexVector(anuPhase);

            G_rt = Vector.GetElementsMultFor2Vectors(phaseShift, rotatedWindow);
            return G_rt;
        }
    }
}
