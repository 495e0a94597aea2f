// Stand-in for the OpenCVForUnity plug-in: Core, handed on to OpenCvSharp's Cv2.
using System.Collections.Generic;
using System.Linq;
using Cv = OpenCvSharp;
using static OpenCvSharp.Cv2;

namespace OpenCVForUnity
{
    public static class Core
    {
        public const int DFT_INVERSE = (int)Cv.DftFlags.Inverse, DFT_COMPLEX_OUTPUT = (int)Cv.DftFlags.ComplexOutput;
        public const int ROTATE_180 = (int)Cv.RotateFlags.Rotate180;

        public static void split(Mat m, List<Mat> mv)
        {
            mv.Clear();
            mv.AddRange(Split(m.Native).Select(c => new Mat(c)));
        }

        public static void merge(List<Mat> mv, Mat dst) => Merge(mv.Select(c => c.Native).ToArray(), dst.Native);

        public static void flip(Mat src, Mat dst, int flipCode) => Flip(src.Native, dst.Native, (Cv.FlipMode)flipCode);

        public static void dft(Mat src, Mat dst, int flags, int nonzeroRows = 0) => Dft(src.Native, dst.Native, (Cv.DftFlags)flags, nonzeroRows);

        public static void transpose(Mat src, Mat dst) => Transpose(src.Native, dst.Native);

        public static void rotate(Mat src, Mat dst, int rotateCode) => Rotate(src.Native, dst.Native, (Cv.RotateFlags)rotateCode);

        public static int countNonZero(Mat src) => CountNonZero(src.Native);
    }
}
