/*
 * Splits an image's 2-D spectrum into windowed frequency tiles and returns each tile's inverse FFT
 * as a coefficient block. fwa2 takes the FFT of the input once. Then, for each level and each grid
 * cell the pattern keeps, it builds a block in frequency space by calling UprateRes twice with
 * windows from KF_RT and KF_LF, and inverts that block. j0 and j1 differ only in which sign pairs
 * of the row and column ranges are combined. UprateRes is the only place the spectrum is read and
 * added into a block.
 */
using System;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public static class FWA2
    {
        /// <summary>
        /// Returns null unless tp is "directional" and pat is "p", the one pattern freq_pat builds.
        /// The result is a Vector of two Vectors (j0, j1) indexed by level; each level holds an
        /// nCount by nCount grid of complex blocks, with null for skipped cells.
        /// </summary>
        public static Vector fwa2(Matrix x, string tp, string pat)
        {
            if (tp != "directional" || pat != "p")
            {
                return null;
            }

            if (tp == "directional")
            {
                // m is the side of the square input (128 from AtomCode.Calc), and M = m/2 is the
                // size the pattern is built for, which gives four levels.
                var m = x.Size(1);
                var M = m/2;
                var n = FREQ_PAT.freq_pat((int)M, pat);

                // The spectrum is scaled by 1/m once here, before any window touches it.
                var X = Furie.GetFFT2(x);
                var X05 = X.GetDivideMatrix(X.Size(1));
                var msize = m;
                var j0 = new Vector(n.Length);
                var j1 = new Vector(n.Length);

                for (int lv = 1; lv <= n.Length; lv++)
                {
                    var nCount = ((int[])n.Value(lv)).Length;

                    j0.SetValue(lv, new Matrix(nCount, nCount));
                    j1.SetValue(lv, new Matrix(nCount, nCount));

                    for (int i = 0; i <= nCount - 1; i++)
                    {
                        for (int j = 0; j <= nCount - 1; j++)
                        {
                            // A cell is skipped, and left null for readers to pass over, only when
                            // both its row and its column pattern entries are 0. At level 2
                            // ([0,1]) only cell (1,1) is skipped; at level 1 none is.
                            if (((int[])n.Value(lv))[(i + 1 - 1)] == 0 && ((int[])n.Value(lv))[(j + 1 - 1)] == 0)
                            {
                                ((Matrix)j0.Value(lv)).InitValue(i + 1, j + 1, null);
                                ((Matrix)j1.Value(lv)).InitValue(i + 1, j + 1, null);
                                continue;
                            }

                            // At level lv, p = 2^(lv-1) and each block is r = 2p square, so blocks
                            // are 2, 4, 8 and 16 wide for levels 1 to 4, matching N = 2^freq in
                            // WaveAtom.
                            var p = System.Math.Pow(2, lv - 1);
                            var r = 2 * p;
                            var u = i * p;
                            var v = j * p;
 
                            double ii0, jj0, ii1, jj1;

                            // Row range for cell i: it starts near u = i·p and is 2p wide, shifted
                            // p/3 further right for odd i. Example lv = 1, i = 0: ii0 = −0.667 and
                            // ii1 = 1.333, so the integer bounds after Ceil and Floor are 0 and 1.
                            if (i % 2 == 0)
                            {
                                ii0 = u - 4.0/6.0*p;
                                ii1 = u + 8.0/6.0*p;
                            }
                            else
                            {
                                ii0 = u - 2.0/6.0*p;
                                ii1 = u + 10d/6.0d*p;
                            }


                            if (j % 2 == 0)
                            {
                                jj0 = v - 4.0/6.0*p;
                                jj1 = v + 8.0/6.0*p;
                            }
                            else
                            {
                                jj0 = v - 2.0/6.0*p;
                                jj1 = v + 10.0/6.0*p;
                            }

                            var A = MatLabFuncs.Zeros(r, r);

                            var tempIi0Rounded = MatLabFuncs.Ceil(ii0);
                            var tempIi1Rounded = MatLabFuncs.Floor(ii1);
                            var w1 = MatLabFuncs.GetNumericVector(tempIi0Rounded, tempIi1Rounded);

                            var wOverP = w1.GetDivideVector(p);
                            var angles = wOverP.GetMultipleVector(System.Math.PI);
                            // The positive row frequencies, turned into angles w/p·π, get the
                            // KF_RT window for index i; the columns are handled the same way with
                            // j.
                            Vector vf1 = KF_RT.kf_rt(angles, i);

                            var tempIi0Rounded1 = MatLabFuncs.Ceil(jj0);
                            var tempIi1Rounded1 = MatLabFuncs.Floor(jj1);

                            var w1New = MatLabFuncs.GetNumericVector(tempIi0Rounded1, tempIi1Rounded1);

                            var wOverP1 = w1New.GetDivideVector(p);
                            var angles1 = wOverP1.GetMultipleVector(System.Math.PI);
                            Vector vf1New = KF_RT.kf_rt(angles1, j);

                            // j0 block: the (+row, +column) window product goes in first, then the
                            // (−row, −column) one from the negated ranges; both are added into the
                            // same A.
                            UprateRes(A, w1, vf1, w1New, vf1New, r, msize, X05);
                           
                            tempIi0Rounded = MatLabFuncs.Ceil(-ii1);
                            tempIi1Rounded = MatLabFuncs.Floor(-ii0);
                            var w2 = MatLabFuncs.GetNumericVector(tempIi0Rounded, tempIi1Rounded);
                            var vf2 = KF_LF.kf_lf(w2.GetDivideVector(p).GetMultipleVector(System.Math.PI), i);

                            tempIi0Rounded = MatLabFuncs.Ceil(-jj1);
                            tempIi1Rounded = MatLabFuncs.Floor(-jj0);
                            var w2New = MatLabFuncs.GetNumericVector(tempIi0Rounded, tempIi1Rounded);
                            var vf2New = KF_LF.kf_lf(w2New.GetDivideVector(p).GetMultipleVector(System.Math.PI), j);

                            UprateRes(A, w2, vf2, w2New, vf2New, r, msize, X05);

                            // Back to the spatial domain; GetIFFT2 already divides by the element
                            // count, and the division by 1/A.N here rescales on top of that.
                            var B = Furie.GetIFFT2(A);
                            var C = B.GetDivideMatrix(1d/A.N);

                            ((Matrix)j0.Value(lv)).InitValue(i + 1, j + 1, C);

                            // j1 block: A starts from zeros again and combines (+row, −column)
                            // with (−row, +column), the two mixed sign pairs.
                            A = MatLabFuncs.Zeros(r, r);

                            tempIi0Rounded = MatLabFuncs.Ceil(ii0);
                            tempIi1Rounded = MatLabFuncs.Floor(ii1);
                            w1 = MatLabFuncs.GetNumericVector(tempIi0Rounded, tempIi1Rounded);

                            var wOverP2 = w1.GetDivideVector(p);
                            angles1 = wOverP2.GetMultipleVector(System.Math.PI);

                            vf1 = KF_RT.kf_rt(angles1, i);
                            tempIi0Rounded1 = MatLabFuncs.Ceil(-jj1);
                            tempIi1Rounded1 = MatLabFuncs.Floor(-jj0);

                            w2New = MatLabFuncs.GetNumericVector(tempIi0Rounded1, tempIi1Rounded1);

                            var wOverP3 = w2New.GetDivideVector(p);
                            var angles2 = wOverP3.GetMultipleVector(System.Math.PI);

                            vf2New = KF_LF.kf_lf(angles2, j);

                            UprateRes(A, w1, vf1, w2New, vf2New, r, msize, X05);

                            tempIi0Rounded = MatLabFuncs.Ceil(-ii1);
                            tempIi1Rounded = MatLabFuncs.Floor(-ii0);

                            w2 = MatLabFuncs.GetNumericVector(tempIi0Rounded, tempIi1Rounded);

                            wOverP2 = w2.GetDivideVector(p);
                            angles1 = wOverP2.GetMultipleVector(System.Math.PI);

                            vf2 = KF_LF.kf_lf(angles1, i);

                            tempIi0Rounded1 = MatLabFuncs.Ceil(jj0);
                            tempIi1Rounded1 = MatLabFuncs.Floor(jj1);

                            w1New = MatLabFuncs.GetNumericVector(tempIi0Rounded1, tempIi1Rounded1);

                            wOverP3 = w1New.GetDivideVector(p);
                            angles2 = wOverP3.GetMultipleVector(System.Math.PI);

                            vf1New = KF_RT.kf_rt(angles2, j);

                            UprateRes(A, w2, vf2, w1New, vf1New, r, msize, X05);

                            B = Furie.GetIFFT2(A);
                            C = B.GetDivideMatrix(1d/A.N);

                            ((Matrix)j1.Value(lv)).InitValue(i + 1, j + 1, C);
                        }
                    }
                }

                // Layout WaveAtom relies on: Value(1) is j0 and Value(2) is j1, each indexed by
                // level and then by a 1-based (row, column) cell.
                var rez = new Vector(2);
                rez.SetValue(1, j0);
                rez.SetValue(2, j1);

                return rez;
            }

            return null;
        }

        /// <summary>
        /// Adds one windowed piece of spectrum f into block res. Idx and Jdx are integer row and
        /// column frequencies, and Icf and Jcf are their window weights. D is the block side r; A
        /// is the spectrum side msize and is unrelated to fwa2's local block A. Frequencies are
        /// reduced modulo D for positions in the block and modulo A for positions in f, plus one
        /// each for 1-based indexing.
        /// </summary>
        public static void UprateRes(Matrix res, Vector Idx, Vector Icf, Vector Jdx, Vector Jcf, double D, double A, Matrix f)
        {
            var topFirst = Idx.GetModVector(D).GetAddVector(1);
            var leftFirst = Jdx.GetModVector(D).GetAddVector(1);

            var topLast = Idx.GetModVector(A).GetAddVector(1);
            var leftLast = Jdx.GetModVector(A).GetAddVector(1);

            var tl = res.GetInsideMatrix(topFirst, leftFirst);

            // The weights are the conjugated outer product of the row and column weights,
            // multiplied element by element with the matching spectrum entries.
            var m = Vector.GetMatrixMultFor2Vectors(Icf, Jcf).GetConjMatrix();

            var tt = f.GetInsideMatrix(topLast, leftLast);

            var m2 = Matrix.GetElementsMultFor2Matrix(m, tt);
            var m3 = Matrix.GetMatrixAddFor2Matrix(tl, m2);

            // The old values tl are read first and the sum is written back, so calls accumulate;
            // that is how fwa2 adds two sign pairs into the same A.
            res.InsertInsideValues(topFirst, leftFirst, m3);
        }
    }
}
