/*
 * Wraps OpenCV's DFT for the 1-based complex Matrix type. GetFFT2 turns a real matrix into its
 * unscaled complex spectrum. GetIFFT2 inverts a complex matrix and divides by the element count,
 * so a forward then inverse round trip returns the input values.
 */
using System.Linq;
using OpenCVForUnity;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    

    public static class Furie
    {
        public static Matrix GetFFT2(Matrix matrix)
        {
            var planes = new System.Collections.Generic.List<OpenCVForUnity.Mat>();

            Mat matrixMat = matrix.GetOpenCVMat();

            var width = System.Convert.ToInt32(matrixMat.size().width);
            var height = System.Convert.ToInt32(matrixMat.size().height);
            // The plane is created filled with 1 and then overwritten by a new float array, whose
            // elements default to 0, so the input enters the DFT with a zero imaginary part.
            Mat imaginaryPlane = new Mat(height, width, CvType.CV_32FC1, new Scalar(1));
            var listfloats = new float[width*height];
            Utils.copyToMat(listfloats, imaginaryPlane);

            planes.Add(matrixMat);
            planes.Add(imaginaryPlane);

            var merged = new Mat();
            Core.merge(planes, merged);

            var resChannel = new Mat();
            Core.dft(merged, resChannel, Core.DFT_COMPLEX_OUTPUT);

            // get(0, 0) returns one value per channel, so this is 2 for the complex output, whose
            // values are read back interleaved.
            var channelCount = resChannel.get(0, 0).Count();

            var list = new float[matrix.N * matrix.M * channelCount];

            Utils.copyFromMat(resChannel, list);

            Matrix resMatrix = new Matrix(matrix.N, matrix.M);

            for (int i = 0; i < matrix.N; i++)
            {
                for (int j = 0; j < matrix.M; j++)
                {
                    // Element (i, j) sits at (i·M + j)·channelCount, with its imaginary part right
                    // after it. With M = 128 and two channels, (1, 2) is read from 260 and 261 and
                    // stored at 1-based (2, 3).
                    var listValue = list[((i * matrix.M + j) * channelCount)];
                    var listImgValue = list[((i * matrix.M + j) * channelCount) + 1];
                    resMatrix.InitValue(i + 1, j + 1, new ComplexValue(listValue, listImgValue));
                }
            }

            matrixMat.Dispose();
            imaginaryPlane.Dispose();
            merged.Dispose();
            resChannel.Dispose();
            return resMatrix;
        }

        public static Matrix GetIFFT2(Matrix matrix)
        {
            Mat complexMat = matrix.GetOpenCVComplexMat();

            var inverseMat = new Mat();
            // DFT_INVERSE without DFT_SCALE does not normalize, hence the division by N·M below.
            Core.dft(complexMat, inverseMat, Core.DFT_INVERSE, 0);

            Matrix rezMatrix = new Matrix(matrix.N, matrix.M);

            var channelCount = inverseMat.get(0, 0).Count();

            var list = new float[matrix.N*matrix.M*channelCount];
            Utils.copyFromMat(inverseMat, list);

            for (int i = 0; i < matrix.N; i++)
            {
                for (int j = 0; j < matrix.M; j++)
                {
                    var listValue = list[((i * matrix.M + j) * channelCount)];
                    var listImgValue = list[((i * matrix.M + j) * channelCount) + 1];
                    rezMatrix.InitValue(i + 1, j + 1, new ComplexValue(listValue, listImgValue));
                }
            }

            complexMat.Dispose();
            inverseMat.Dispose();

            var divider = matrix.N*matrix.M;
            return rezMatrix.GetDivideMatrix(divider);
        }
    }
}
