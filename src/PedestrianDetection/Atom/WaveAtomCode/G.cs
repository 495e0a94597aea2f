/*
 * Builds the real-valued window profile used by KF_LF. g keeps inputs inside an open interval,
 * shifts them and takes abs of sf; sf assigns values by bands of |w| using hf; hf is a smooth step
 * from √2 down to 0 shaped by beta. Each stage selects entries with a boolean mask, packs them
 * into a compact Vector and computes on it. The results are scattered back through the same mask
 * with a running counter, so mask order and counter order must stay aligned.
 */
using System;
using System.Linq;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public static class G
    {
        /// <summary>
        /// Entries with −7π/6 &lt; w &lt; 5π/6 get |sf(w − 3π/2)|; all others stay 0.
        /// </summary>
        public static Vector g(Vector w)
        {
            var rez = MatLabFuncs.Zeros(w.Length);
            
            var SecondIdx = new Vector(w.Values.Select(item => (double) item < 5 * System.Math.PI / 6 && (double) item > -7 * System.Math.PI / 6).ToList());
            var ValSecondIdx = new Vector(0);

            var counter = 1;
            for (var j = 1; j <= w.Length; j++)
            {
                if (!((bool) SecondIdx.Value(j)))
                {
                    continue;
                }

                ValSecondIdx.SetValue(counter, (double)w.Value(j) - (3 * System.Math.PI / 2));
                counter++;
            }

            var ss = sf(ValSecondIdx);

            var absSS = ss.GetAbsVector();

            counter = 1;

            for (var j = 1; j <= w.Length; j++)
            {
                if (!((bool)SecondIdx.Value(j)))
                {
                    continue;
                }

                rez.SetValue(j, absSS.Value(counter));
                counter++;
            }

            return rez;
        }

        /// <summary>
        /// Bands of |w|: [2π/3, 4π/3] gets hf(w/2 + π)/√2, [4π/3, 8π/3] gets hf(w/4)/√2, and
        /// anything else is 0. The second band is written last, so it wins at exactly |w| = 4π/3.
        /// Example w = π: it falls in the first band, hf(3π/2) = 1, so the result is about 0.7071.
        /// </summary>
        public static Vector sf(Vector w)
        {
            var rez = MatLabFuncs.Zeros(w.Length);
            var absW = w.GetAbsVector();

            for (int i = 1; i <= rez.Length; i++)
            {
                if ((double)absW.Value(i) <= 2*System.Math.PI/3)
                {
                    rez.SetValue(i, 0);
                }
            }

            var ArrFirstIdx = new Vector(absW.Values.Select(item => (double)item >= 2 * System.Math.PI / 3 && (double)item <= 4 * System.Math.PI / 3).ToList());
            var ValArrFirstIdx = new Vector(0);

            var counter = 1;
            for (var j = 1; j <= w.Length; j++)
            {
                if (!((bool)ArrFirstIdx.Value(j)))
                {
                    continue;
                }

                ValArrFirstIdx.SetValue(counter, (double)w.Value(j)/2 + (System.Math.PI));
                counter++;
            }

            var subRezFirstArr = hf(ValArrFirstIdx).GetMultipleVector(1/System.Math.Sqrt(2));
            counter = 1;
            for (int i = 1; i <= w.Length; i++)
            {
                if (!((bool)ArrFirstIdx.Value(i)))
                {
                    continue;
                }

                rez.SetValue(i, subRezFirstArr.Value(counter));
                counter++;
            }



            var ArrSecondIdx = new Vector(absW.Values.Select(item => (double)item >= 4 * System.Math.PI / 3 && (double)item <= 8 * System.Math.PI / 3).ToList());
            var ValArrSecondIdx = new Vector(0);

            counter = 1;
            for (var j = 1; j <= w.Length; j++)
            {
                if (!((bool)ArrSecondIdx.Value(j)))
                {
                    continue;
                }

                ValArrSecondIdx.SetValue(counter, (double)w.Value(j) / (2 * 2));
                counter++;
            }

            var subRez = hf(ValArrSecondIdx).GetMultipleVector(1 / System.Math.Sqrt(2));
            counter = 1;
            for (int i = 1; i <= w.Length; i++)
            {
                if (!((bool)ArrSecondIdx.Value(i)))
                {
                    continue;
                }

                rez.SetValue(i, subRez.Value(counter));
                counter++;
            }

            for (int i = 1; i <= rez.Length; i++)
            {
                var val = (double)absW.Value(i);
                if (val > 4*System.Math.PI)
                {
                    rez.SetValue(i, 0);
                }
            }

            return rez;
        }

        /// <summary>
        /// After the shift-mod-shift and abs, the output is √2 where w ≤ π/3 and 0 where w ≥ 2π/3.
        /// Between them it is √2·cos(π/2·beta(h)), with h running from 0 at π/3 to 1 at 2π/3, so
        /// both ends meet continuously. Example w = π/2: h = 1.5 − 1 = 0.5, beta = 0.5, and the
        /// value is √2·cos(π/4) = 1.
        /// </summary>
        public static Vector hf(Vector inputW)
        {
            Vector w =
                inputW.GetAddVector(System.Math.PI)
                    .GetModVector(System.Math.PI*2)
                    .GetAddVector(-System.Math.PI);
            w = w.GetAbsVector();

            var h = w.GetMultipleVector(0.954929658551372).GetAddVector(-1);

            var firstOne = new Vector(w.Length);
            for (int i = 1; i <= w.Length; i++)
            {
                var rr = System.Math.Sqrt(2)*System.Math.Cos(System.Math.PI/2*beta((double) h.Value(i)));
                firstOne.SetValue(i, rr);
            }

            // These overrides run after the smooth formula, so outside the middle band they
            // replace its values.
            for (var j = 1; j <= firstOne.Length; j++)
            {
                var val = (double)w.Value(j);
                if (val <= System.Math.PI / 3)
                {
                    firstOne.SetValue(j, System.Math.Sqrt(2));
                }

                if (val >= 2 * System.Math.PI / 3)
                {
                    firstOne.SetValue(j, 0);
                }
            }


            return firstOne;
        }

        /// <summary>
        /// Rises from 0 at x = 0 to 1 at x = 1 along a half cosine, giving 0.5 at x = 0.5.
        /// </summary>
        public static double beta(double x)
        {
            return (1 - System.Math.Cos(System.Math.PI*x))/2;
        }
    }
}
