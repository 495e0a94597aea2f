// Stand-in for the OpenCVForUnity plug-in: Imgproc, handed on to OpenCvSharp's Cv2.
using System.Collections.Generic;
using System.Linq;
using Cv = OpenCvSharp;
using static OpenCvSharp.Cv2;
using Cc = OpenCvSharp.ColorConversionCodes;

namespace OpenCVForUnity
{
    public static class Imgproc
    {
        public const int COLOR_RGBA2RGB = (int)Cc.RGBA2RGB, COLOR_RGB2BGR = (int)Cc.RGB2BGR, COLOR_BGR2GRAY = (int)Cc.BGR2GRAY,
            COLOR_RGB2GRAY = (int)Cc.RGB2GRAY, COLOR_GRAY2RGB = (int)Cc.GRAY2RGB, COLOR_RGBA2GRAY = (int)Cc.RGBA2GRAY,
            COLOR_RGB2XYZ = (int)Cc.RGB2XYZ, COLOR_RGB2YCrCb = (int)Cc.RGB2YCrCb, COLOR_RGB2HSV = (int)Cc.RGB2HSV,
            COLOR_RGB2Lab = (int)Cc.RGB2Lab, COLOR_RGB2YUV = (int)Cc.RGB2YUV;
        public const int INTER_CUBIC = (int)Cv.InterpolationFlags.Cubic, INTER_AREA = (int)Cv.InterpolationFlags.Area;
        public const int THRESH_BINARY = (int)Cv.ThresholdTypes.Binary, ADAPTIVE_THRESH_MEAN_C = (int)Cv.AdaptiveThresholdTypes.MeanC;

        public static void cvtColor(Mat src, Mat dst, int code) => CvtColor(src.Native, dst.Native, (Cc)code);

        public static void resize(Mat src, Mat dst, Size dsize, double fx = 0, double fy = 0, int interpolation = (int)Cv.InterpolationFlags.Linear) =>
            Resize(src.Native, dst.Native, dsize.Cv, fx, fy, (Cv.InterpolationFlags)interpolation);

        public static void blur(Mat src, Mat dst, Size ksize) => Blur(src.Native, dst.Native, ksize.Cv);

        public static void GaussianBlur(Mat src, Mat dst, Size ksize, double sigmaX) => Cv.Cv2.GaussianBlur(src.Native, dst.Native, ksize.Cv, sigmaX);

        public static double threshold(Mat src, Mat dst, double thresh, double maxval, int type) =>
            Threshold(src.Native, dst.Native, thresh, maxval, (Cv.ThresholdTypes)type);

        public static void adaptiveThreshold(Mat src, Mat dst, double maxValue, int method, int type, int blockSize, double c) =>
            AdaptiveThreshold(src.Native, dst.Native, maxValue, (Cv.AdaptiveThresholdTypes)method, (Cv.ThresholdTypes)type, blockSize, c);

        public static Mat getRotationMatrix2D(Point center, double angle, double scale) =>
            new Mat(GetRotationMatrix2D(new Cv.Point2f((float)center.x, (float)center.y), angle, scale));

        public static void warpAffine(Mat src, Mat dst, Mat m, Size dsize, int flags) =>
            WarpAffine(src.Native, dst.Native, m.Native, dsize.Cv, (Cv.InterpolationFlags)flags);

        public static void line(Mat img, Point pt1, Point pt2, Scalar color, int thickness) => Line(img.Native, pt1.Cv, pt2.Cv, color.Cv, thickness);

        public static void rectangle(Mat img, Point pt1, Point pt2, Scalar color, int thickness) => Rectangle(img.Native, pt1.Cv, pt2.Cv, color.Cv, thickness);

        public static void findContours(Mat image, List<MatOfPoint> contours, Mat hierarchy, int mode, int method)
        {
            FindContours(image.Native, out Cv.Mat[] found, hierarchy.Native, (Cv.RetrievalModes)mode, (Cv.ContourApproximationModes)method);
            contours.Clear();
            contours.AddRange(found.Select(c => new MatOfPoint(c)));
        }

        public static void drawContours(Mat image, List<MatOfPoint> contours, int contourIdx, Scalar color) =>
            DrawContours(image.Native, contours.Select(c => c.Native), contourIdx, color.Cv);

        public static double contourArea(Mat contour) => ContourArea(contour.Native);

        public static double arcLength(MatOfPoint2f curve, bool closed) => ArcLength(curve.Native, closed);

        public static RotatedRect fitEllipse(MatOfPoint2f points)
        {
            var r = FitEllipse(points.Native);
            return new RotatedRect(new Point(r.Center.X, r.Center.Y), new Size(r.Size.Width, r.Size.Height), r.Angle);
        }
    }
}
