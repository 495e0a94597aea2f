// Stand-in for the OpenCVForUnity plug-in: its value types, handed on to OpenCvSharp.
using Cv = OpenCvSharp;

namespace OpenCVForUnity
{
    public class Point
    {
        public double x, y;
        public Point() { }
        public Point(double x, double y) { this.x = x; this.y = y; }
        internal Cv.Point Cv => new Cv.Point((int)x, (int)y);
    }

    public class Size
    {
        public double width, height;
        public Size() { }
        public Size(double width, double height) { this.width = width; this.height = height; }
        internal Cv.Size Cv => new Cv.Size((int)width, (int)height);
    }

    public class Rect
    {
        public int x, y, width, height;
        public Rect() { }
        public Rect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Point tl() => new Point(x, y);
        public Point br() => new Point(x + width, y + height);
        public Rect clone() => new Rect(x, y, width, height);
        internal Cv.Rect Cv => new Cv.Rect(x, y, width, height);
    }

    public class Scalar
    {
        public double[] val;
        public Scalar(double v0, double v1 = 0, double v2 = 0, double v3 = 0) { val = new[] { v0, v1, v2, v3 }; }
        internal Cv.Scalar Cv => new Cv.Scalar(val[0], val[1], val[2], val[3]);
    }

    public class RotatedRect
    {
        public Point center;
        public Size size;
        public double angle;
        public RotatedRect(Point center, Size size, double angle) { this.center = center; this.size = size; this.angle = angle; }
    }

    public static class CvType
    {
        public const int CV_8U = 0, CV_32F = 5, CV_8UC1 = 0, CV_8UC3 = 16, CV_8UC4 = 24, CV_32FC1 = 5;
    }
}
