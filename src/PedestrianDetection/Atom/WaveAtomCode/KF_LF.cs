/*
 * Builds a complex frequency window for index n. G.g gives the real profile, evaluated at b·(w +
 * π(n + 0.5)). That profile is multiplied by a constant phase for angle −a and by a per-entry
 * phase from −i·w/2. FWA2.fwa2 uses it for the negated frequency ranges of each cell.
 */
using System;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public static class KF_LF
    {
        internal static Vector kf_lf(Vector w, int n)
        {
            var rez = MatLabFuncs.Zeros(w.Length);

            // b is +1 for odd n and −1 for even n; for n = 0, a = π/4 and the profile argument is
            // −(w + π/2).
            double a = System.Math.PI/2*(n + 0.5);
            double b = System.Math.Pow(-1, (n + 1));

            var halfW = w.GetMultipleVector(1d/2d);

            var phaseArg = halfW.GetMultipleComplexVector(new ComplexValue(0, -1));
            var phaseShift = MatLabFuncs.ComplexExpForVector(phaseArg);

            var aPhase = MatLabFuncs.ComplexExp(new ComplexValue(0, -a));

            var signedW = w.GetAddVector(System.Math.PI * (n + 0.5)).GetMultipleVector(b);
            var window = G.g(signedW);
            var rotatedWindow = window.GetMultipleComplexVector(aPhase);

            rez = Vector.GetElementsMultFor2Vectors(phaseShift, rotatedWindow);
            return rez;
        }
    }
}
