/*
 * Builds the per-level 0/1 pattern that tells FWA2.fwa2 how many blocks each level has and which
 * grid cells to skip; only the "p" pattern exists, and sizes below 16 give null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public static class FREQ_PAT
    {
        /// <summary>
        /// Worked for H = 64: n_iter = ceil(6 / 2) + 1 = 4. The loop runs once: level 3 grows to
        /// [0,1,1,1,1,1], then k becomes 24, l becomes 8 and temp is 64. So level 4 is 3 zeros then
        /// 5 ones, and k = 64 ends the loop. The level lengths 2, 2, 6 and 8 are the sizes WaveAtom
        /// hard-codes.
        /// </summary>
        public static Vector freq_pat(int H, string pat)
        {
            if (H < 16)
            {
                return null;
            }

            if (pat == "p")
            {
                var n_iter = MatLabFuncs.Ceil(Math.Log(H, 2) / 2) + 1;
                var rez = new Vector(n_iter);
                rez.SetValue(1, new[] { 1, 1 });
                rez.SetValue(2, new[] { 0, 1 });
                rez.SetValue(3, new[] { 0, 1, 1, 1 });

                var k = 16;
                var iter = 3;
                var l = 4;
                // Each pass extends the current level by two ones, then starts the next level.
                // That level gets zeros for the k/l blocks already covered and ones up to min(4h,
                // H), and the block width l doubles for each level.
                while (k < H)
                {
                    var h = k;

                    var valsToFill = ((int[])rez
                        .Value(iter))
                        .ToList();
                    valsToFill.AddRange(new List<int>{1,1});
                    rez.SetValue(iter, valsToFill.ToArray());

                    k = k + 2 * l;
                    iter = iter + 1;
                    l = 2 * l;

                    var temp = Math.Min(4 * h, H);
                    var valsToFill2 = MatLabFuncs.Zeros(k / l)
                        .Values
                        .Select(System.Convert.ToInt32)
                        .ToList();

                    var onesVector = MatLabFuncs.Ones((temp - k) / l);
                    valsToFill2.AddRange(onesVector.Values.Select(System.Convert.ToInt32).ToList());
                    rez.SetValue(iter, valsToFill2.ToArray());

                    k = temp;
                }

                return rez;
            }

            return null;
        }
    }
}
