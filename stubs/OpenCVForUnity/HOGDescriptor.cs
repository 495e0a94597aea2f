// Stand-in for the OpenCVForUnity plug-in: HOGDescriptor, wrapping OpenCvSharp.HOGDescriptor.
using System;
using Cv = OpenCvSharp;

namespace OpenCVForUnity
{
    public class HOGDescriptor
    {
        public readonly Cv.HOGDescriptor Native;

        public HOGDescriptor(Size winSize, Size blockSize, Size blockStride, Size cellSize, int nbins) =>
            Native = new Cv.HOGDescriptor(winSize.Cv, blockSize.Cv, blockStride.Cv, cellSize.Cv, nbins);

        public Size get_winSize() => new Size(Native.WinSize.Width, Native.WinSize.Height);

        public void setSVMDetector(Mat detector) => Native.SetSVMDetector(detector.Read<float>(detector.Native.Channels()));

        public void detectMultiScale(Mat img, MatOfRect foundLocations, MatOfDouble foundWeights, double hitThreshold, Size winStride,
            Size padding, double scale, double finalThreshold, bool useMeanshiftGrouping)
        {
            // OpenCvSharp offers no mean-shift grouping; the app never asks for it.
            if (useMeanshiftGrouping) throw new NotSupportedException("useMeanshiftGrouping");
            var r = Native.DetectMultiScale(img.Native, out double[] w, hitThreshold, winStride.Cv, padding.Cv, scale, (int)finalThreshold);
            var a = new int[r.Length * 4];
            for (int i = 0; i < r.Length; i++) { a[4 * i] = r[i].X; a[4 * i + 1] = r[i].Y; a[4 * i + 2] = r[i].Width; a[4 * i + 3] = r[i].Height; }
            foundLocations.Write(a, r.Length, Cv.MatType.CV_32SC4);
            foundWeights.Write(w, w.Length, Cv.MatType.CV_64FC1);
        }

        public void detect(Mat img, MatOfPoint foundLocations, MatOfDouble weights, double hitThreshold, Size winStride, Size padding,
            MatOfPoint searchLocations)
        {
            var s = searchLocations.Native.Empty() ? null : Array.ConvertAll(searchLocations.toArray(), p => p.Cv);
            var r = Native.Detect(img.Native, out double[] w, hitThreshold, winStride.Cv, padding.Cv, s);
            var a = new int[r.Length * 2];
            for (int i = 0; i < r.Length; i++) { a[2 * i] = r[i].X; a[2 * i + 1] = r[i].Y; }
            foundLocations.Write(a, r.Length, Cv.MatType.CV_32SC2);
            weights.Write(w, w.Length, Cv.MatType.CV_64FC1);
        }
    }
}
