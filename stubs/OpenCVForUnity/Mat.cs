// Stand-in for the OpenCVForUnity plug-in: Mat and its MatOf* kinds, each wrapping an OpenCvSharp.Mat.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Cv = OpenCvSharp;

namespace OpenCVForUnity
{
    public class Mat : IDisposable
    {
        public Cv.Mat Native;
        public Mat() : this(new Cv.Mat()) { }
        public Mat(Cv.Mat native) { Native = native; }
        public Mat(int rows, int cols, int type) : this(new Cv.Mat(rows, cols, type)) { }
        public Mat(int rows, int cols, int type, Scalar s) : this(new Cv.Mat(rows, cols, type, s.Cv)) { }
        public Mat(Mat m, Rect roi) : this(new Cv.Mat(m.Native, roi.Cv)) { }

        public int rows() => Native.Rows;
        public int cols() => Native.Cols;
        public int width() => Native.Cols;
        public int height() => Native.Rows;
        public Size size() => new Size(Native.Cols, Native.Rows);
        public Mat clone() => new Mat(Native.Clone());
        public bool IsDisposed => Native.IsDisposed;
        public void Dispose() => Native.Dispose();

        /// <summary>
        /// An out-of-range row or column throws here, from the ROI constructor, where
        /// OpenCVForUnity returns null.
        /// </summary>
        public double[] get(int row, int col)
        {
            var d = new double[Native.Channels()];
            using var roi = new Cv.Mat(Native, new Cv.Rect(col, row, 1, 1));
            using var t = Cv.Mat.FromPixelData(1, 1, Cv.MatType.MakeType(Cv.MatType.CV_64F, d.Length), d);
            roi.ConvertTo(t, t.Type());
            return d;
        }

        /// <summary>
        /// No depth check: the bytes go in raw whatever the Mat's type, where OpenCVForUnity throws
        /// unless the depth is 8-bit.
        /// </summary>
        public int put(int row, int col, byte[] data)
        {
            var p = Native.Ptr(row, col);
            var n = (int)Math.Min(data.Length, Native.DataEnd.ToInt64() - p.ToInt64());
            Marshal.Copy(data, 0, p, n);
            return n;
        }

        internal T[] Read<T>(int perElem) where T : struct
        {
            var a = new T[Native.Total() * perElem];
            Utils.copyFromMat(this, a);
            return a;
        }

        internal void Write<T>(T[] a, int n, Cv.MatType type) where T : struct
        {
            Native.Create(n, 1, type);
            Utils.copyToMat(a, this);
        }
    }

    public class MatOfFloat : Mat
    {
        public void fromArray(params float[] a) => Write(a, a.Length, Cv.MatType.CV_32FC1);
    }

    public class MatOfDouble : Mat
    {
        public List<double> toList() => Read<double>(1).ToList();
    }

    public class MatOfRect : Mat
    {
        public List<Rect> toList()
        {
            var a = Read<int>(4);
            return Enumerable.Range(0, a.Length / 4).Select(i => new Rect(a[4 * i], a[4 * i + 1], a[4 * i + 2], a[4 * i + 3])).ToList();
        }
    }

    public class MatOfPoint : Mat
    {
        public MatOfPoint() { }
        internal MatOfPoint(Cv.Mat native) : base(native) { }

        public Point[] toArray()
        {
            var a = Read<int>(2);
            return Enumerable.Range(0, a.Length / 2).Select(i => new Point(a[2 * i], a[2 * i + 1])).ToArray();
        }

        public List<Point> toList() => toArray().ToList();
    }

    public class MatOfPoint2f : Mat
    {
        public MatOfPoint2f(params Point[] p) => Write(p.SelectMany(q => new[] { (float)q.x, (float)q.y }).ToArray(), p.Length, Cv.MatType.CV_32FC2);
    }
}
