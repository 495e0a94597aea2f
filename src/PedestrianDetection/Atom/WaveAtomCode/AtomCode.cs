/*
 * Prepares an image for the frequency transform and runs it. GetMatForAtom converts to gray, fills
 * a 128 by 128 square by mirrored tiling and shifts brightness to a mean of 128. The tiling is
 * done by GetSquareMat, with a transpose around it for portrait images. Calc scales a square
 * image's bytes to [0, 1] and passes them to FWA2.fwa2.
 */
using System;
using System.Linq;
using Assets.SignCheck;
using OpenCVForUnity;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public static class AtomCode
    {
        /// <summary>
        /// Precondition: width &gt;= height, otherwise an empty Mat comes back. The image is
        /// resized to width n, keeping its aspect ratio. The n rows of the square are then filled
        /// by repeating the resized rows, reversing each second repeat so neighbouring tiles share
        /// an edge row. Example: n = 128 and a 256 by 64 input give newHeight 32. Square rows 0-31
        /// copy rows 0-31, rows 32-63 copy rows 31-0, and rows 64-95 copy 0-31 again.
        /// </summary>
        static Mat GetSquareMat(Mat inputMat, int n)
        {
            var runTimeProfiler = new BnkRunTimeProfiler();
            if (inputMat.width() < inputMat.height())
            {
                return new Mat();
            }

            int newHeight = Convert.ToInt32((float)n * inputMat.height() / inputMat.width());
            Mat resizedMat = new Mat();
            Imgproc.resize(inputMat, resizedMat, new Size(n, newHeight), 0, 0, Imgproc.INTER_AREA);

            runTimeProfiler.TickTime("resize");
            Mat retResult = new Mat(n, n, CvType.CV_8UC1);
            var array = new byte[n * n];

            var bytes = OpenCvUtils.GetAllBytePixelsFromMat(resizedMat);
            var inputW = resizedMat.width();
            var inputH = resizedMat.height();

            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    var indexI = i % newHeight;
                    if (i / newHeight % 2 == 1)
                    {
                        indexI = newHeight - 1 - indexI;
                    }

                    var pix = OpenCvUtils.GetPixelInMatArray(bytes, inputW, inputH, indexI, j);
                    OpenCvUtils.SetPixelInMatArray(array, n, n, i, j, pix);
                }
            }

            Utils.copyToMat(array, retResult);
            runTimeProfiler.TickTime("retresult");

            resizedMat.Dispose();
            return retResult;
        }

        public static Mat GetMatForAtom(Mat inputMat)
        {
            const int normSize = 128;

            BnkRunTimeProfiler runTimeProfiler = new BnkRunTimeProfiler();

            Mat grayMat = new Mat();
            Imgproc.cvtColor(inputMat, grayMat, Imgproc.COLOR_RGB2GRAY);
            runTimeProfiler.TickTime("cvtColor");

            Mat squareMat = new Mat();
            // GetSquareMat only accepts landscape input, so a portrait image is transposed,
            // squared and transposed back; the mirrored tiling then runs across columns instead of
            // rows.
            if (grayMat.width() < grayMat.height())
            {
                var transponedMat = new Mat();
                Core.transpose(grayMat, transponedMat);
                runTimeProfiler.TickTime("transpose1");
                var squareMat1 = GetSquareMat(transponedMat, normSize);
                runTimeProfiler.TickTime("GetSquareMat");
                Core.transpose(squareMat1, squareMat);
                runTimeProfiler.TickTime("transpose2");
                squareMat1.Dispose();
                transponedMat.Dispose();
            }
            else
            {
                squareMat.Dispose();
                squareMat = GetSquareMat(grayMat, normSize);
                runTimeProfiler.TickTime("GetSquareMat");
            }

            grayMat.Dispose();

            var bytes = OpenCvUtils.GetAllBytePixelsFromMat(squareMat);
            runTimeProfiler.TickTime("get all nums");
            var avValues = bytes.Select(item => (double) item);
            var avValue = avValues.Average();

            // Shifts each pixel by the same amount so the average becomes 128, clamping to 0..255.
            // Example: an average of 100 gives diff 28, so 50 becomes 78 and 240 becomes 255;
            // clamping can leave the final average off 128.
            var diff = 128 - avValue;
            var newBytes = avValues.Select(item => item + diff < 0 ? 0 : (item + diff > 255 ? 255 : item + diff)).Select(System.Convert.ToByte).ToArray();
            
            var res = squareMat.clone();
            Utils.copyToMat(newBytes, res);
            runTimeProfiler.TickTime("get new mat");

            squareMat.Dispose();
            return res;
        }

        /// <summary>
        /// The Matrix is fixed at 128 by 128, so image must hold 128 × 128 single-byte pixels, as
        /// GetMatForAtom's output does; dividing by 255 maps the bytes into [0, 1] before the
        /// transform.
        /// </summary>
        public static Vector Calc(Mat image)
        {
            const int N = 128;

            var bytes = OpenCvUtils.GetAllBytePixelsFromMat(image);
            
            var rezValues = bytes.Select(item => item/255d).ToArray();
            var matrix = new Matrix(N, N);
            matrix.InitDoubleValues(rezValues);

            var tp = "directional";
            var pat = "p";

            var waveCoefs = FWA2.fwa2(matrix, tp, pat);

            return waveCoefs;
        }

        
    }
}
