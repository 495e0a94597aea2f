/*
 * Turns three square field images into one list of statistics taken from transform coefficients.
 * GetWaveAtomVector picks a coefficient level for each field from the case name and hands the
 * image/level pairs to WaveAtomThreadCalc. The per-image computation shown here is
 * GetWaveAtomRezForMatNative: it runs AtomCode.Calc, then GetMeanForAtomRezNative, then
 * GetStatisticFieldsNative with that mean. Both statistic passes walk the same cells: both
 * coefficient sets, each non-null block of the chosen level and each value in the block. They use
 * real parts only.
 */
using System.Collections.Generic;
using Assets.SignCheck.Atom;
using OpenCVForUnity;
using PedestrianDetection.Atom;
using PedestrianDetection.Atom.WaveAtomCode;

namespace PedestrianDetection.Atom
{
    public static class WaveAtom
    {
        /// <summary>
        /// Grid side of each coefficient level, indexed by freq - 1. These match the pattern
        /// lengths FREQ_PAT.freq_pat builds for a 128-pixel image (H = 64): levels 1 to 4 have 2,
        /// 2, 6 and 8 entries, so level 3 is a 6 by 6 grid of blocks.
        /// </summary>
        static List<int> _freqSizes = new List<int> { 2, 2, 6, 8 };

        /// <summary>
        /// Returns an empty list when the fast-scan toggle is on or when currentBnk matches no
        /// case. Each case reads FieldMatsSquare[0..2], so findResult must hold at least three
        /// square field images; the int paired with each image is the coefficient level (1 to 3)
        /// used for it.
        /// </summary>
        public static List<double> GetWaveAtomVector(string currentBnk, FindResult findResult, Assets.SignCheck.SignChecker signChecker)
        {
            if (signChecker.SignCheckerUI.FastScanToggle.isOn)
            {
                return new List<double>();
            }

            var res = new List<double>();

            switch (currentBnk)
            {
                case "5000Front":
                    {
                        var mats = new List<Pair<Mat, int>>();
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[0], 1));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[1], 2));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[2], 1));
                        res = GetWaveAtomRezForMats(mats);
                    }
                    break;
                case "5000Back":
                    {

                        var mats = new List<Pair<Mat, int>>();
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[0], 3));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[1], 3));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[2], 3));
                        res = GetWaveAtomRezForMats(mats);
                    }
                    break;
                case "2000Front":
                    {
                        var mats = new List<Pair<Mat, int>>();
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[0], 3));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[1], 1));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[2], 2));
                        res = GetWaveAtomRezForMats(mats);
                    }
                    break;
                case "2000Back":
                    {

                        var mats = new List<Pair<Mat, int>>();
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[0], 3));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[1], 1));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[2], 1));
                        res = GetWaveAtomRezForMats(mats);
                    }
                    break;
                case "1000Front":
                    {
                        var mats = new List<Pair<Mat, int>>();
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[0], 2));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[1], 1));
                        mats.Add(new Pair<Mat, int>(findResult.FieldMatsSquare[2], 1));
                        res = GetWaveAtomRezForMats(mats);
                    }
                    break;
            }

            return res;
        }

        public static List<double> GetWaveAtomRezForMats(List<Pair<Mat, int>> matsVfFreqs)
        {
            var waveAtomThreadCalc = new WaveAtomThreadCalc(matsVfFreqs);
            return waveAtomThreadCalc.RunThreads();
        }

        public static List<double> GetWaveAtomRezForMat(Mat mat, int freq)
        {
            return GetWaveAtomRezForMatNative(mat, freq);
        }


        /// <summary>
        /// Returns five numbers: the mean of the real parts of the level-freq coefficients, then
        /// the variance, skewness, excess kurtosis and mean absolute value around that mean. The
        /// mean must be computed first because the second pass centers on it; freq must be 1 to 4
        /// to index _freqSizes.
        /// </summary>
        public static List<double> GetWaveAtomRezForMatNative(Mat mat, int freq)
        {
            Vector atomRez = AtomCode.Calc(mat);
            double mean = GetMeanForAtomRezNative(atomRez, freq);
            List<double> values = GetStatisticFieldsNative(atomRez, mean, freq);

            List<double> res = new List<double>
            {
                mean,
                values[0],
                values[1],
                values[2],
                values[3]
            };

            return res;
        }

        /// <summary>
        /// Sums the real part of each value in each non-null block at level freq, in both
        /// coefficient sets, and divides by how many values were added. At freq 1 no cell is null,
        /// so count = 2 sets × 4 cells × 4 values = 32. At freq 2 the pattern leaves cell (1,1)
        /// null, so count = 2 × 3 × 16 = 96.
        /// </summary>
        static double GetMeanForAtomRezNative(Vector atomRez, int freq)
        {
            var mean = 0d;
            var count = 0d;

            for (var realImage = 1; realImage <= 2; realImage++) //IL+RL - 2 schtuki
            {
                // Block side at level freq is 2^freq, the same as the block size r = 2p that FWA2
                // uses, so each non-null block holds N × N values; at freq 3 that is 8 × 8 = 64.
                var N = System.Math.Pow(2, freq);
                for (var y = 1; y <= _freqSizes[freq - 1]; y++)
                {
                    for (var x = 1; x <= _freqSizes[freq - 1]; x++)
                    {
                        // Indexing is 1-based: Value(1 or 2) picks a coefficient set, Value(freq)
                        // picks the level grid and Value(y, x) picks one block; null marks a cell
                        // the frequency pattern skipped.
                        var rez = (Matrix)((Matrix)((Vector)atomRez.Value(realImage)).Value(freq)).Value(y, x);
                        if (rez == null)
                        {
                            continue;
                        }

                        // count goes up by the cell's N x N values, so the result is the mean
                        // of all values.
                        count += N * N;

                        for (int i = 1; i <= N; i++)
                        {
                            for (int j = 1; j <= N; j++)
                            {
                                var val = (ComplexValue)rez.Value(i, j);

                                double realValue = val.Real;
                                mean += realValue;
                            }
                        }
                    }
                }
            }

            mean /= count;

            return mean;
        }

        /// <summary>
        /// Second pass over the same cells as GetMeanForAtomRezNative. It accumulates the 2nd, 3rd
        /// and 4th powers of each real part's deviation from mean, plus its absolute value. All
        /// four sums are divided by the same count, so these are population moments, not sample
        /// moments.
        /// </summary>
        public static List<double> GetStatisticFieldsNative(Vector atomRez, double mean, int freq)
        {
            var dispersion = 0d;
            var asimmetry = 0d;
            var excess = 0d;
            var module = 0d;
            var count = 0d;

            var N = System.Math.Pow(2, freq);

            for (var realImage = 1; realImage <= 2; realImage++) //IL+RL - 2 schtuki
            {
                for (var y = 1; y <= _freqSizes[freq - 1]; y++)
                {
                    for (var x = 1; x <= _freqSizes[freq - 1]; x++)
                    {
                        var rez =
                            (Matrix)((Matrix)((Vector)atomRez.Value(realImage)).Value(freq)).Value(y, x);
                        if (rez == null)
                        {
                            continue;
                        }

                        count += N * N;

                        for (int i = 1; i <= N; i++)
                        {
                            for (int j = 1; j <= N; j++)
                            {
                                var val = (ComplexValue)rez.Value(i, j);
                                double realValue = val.Real;
                                dispersion += System.Math.Pow(realValue - mean, 2);
                                asimmetry += System.Math.Pow(realValue - mean, 3);
                                excess += System.Math.Pow(realValue - mean, 4);
                                module += System.Math.Abs(realValue);
                            }
                        }
                    }
                }
            }

            // Variance over count values; the divisions below use its square root, so a zero
            // variance makes skewness and kurtosis non-finite.
            dispersion /= count;
            asimmetry /= count;
            // Skewness: the third central moment divided by the standard deviation cubed.
            asimmetry /= System.Math.Pow(System.Math.Sqrt(dispersion), 3);
            excess /= count;

            // Subtracting 3 makes this zero for normally distributed values.
            excess = excess / System.Math.Pow(System.Math.Sqrt(dispersion), 4) - 3;

            // Mean absolute real value, not centered on mean.
            module /= count;

            List<double> res = new List<double>();
            res.Add(dispersion);
            res.Add(asimmetry);
            res.Add(excess);
            res.Add(module);

            return res;
        }
    }
}
