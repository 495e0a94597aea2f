/*
 * Finds the single strongest HOG detection in an image by running the descriptor's fixed-size
 * window over a shrinking pyramid of the image. Each level divides the original size by a growing
 * scale, and each hit is mapped back to original coordinates by multiplying by that scale. The
 * best weight across all levels wins and is returned as a HogResult, or null when it falls below
 * zero.
 */
using System;
using System.Collections.Generic;
using OpenCVForUnity;

namespace Assets.Utils
{
    public static class HogMultiRun
    {
        public static HogResult DetectHogMultiSize(HOGDescriptor hogDescriptor, double hit, Mat mat)
        {
            double initWinWidth = hogDescriptor.get_winSize().width;
            double initWinHeight = hogDescriptor.get_winSize().height;

            MatOfPoint locations = new MatOfPoint();
            MatOfPoint foundLocations = new MatOfPoint();
            MatOfDouble weights = new MatOfDouble();
            Rect rect = null;
            double maxWeight = -1;
            const double scaleCoef = 1.05;
            double currScale = 1;

            Mat resized = mat.clone();
            // Levels stop once either side is no longer larger than the window. For example, a
            // 640x480 image with a 64x128 window runs at scale 1, then at about 610x457 at scale
            // 1.05, and so on.
            while (resized.width() > initWinWidth && resized.height() > initWinHeight)
            {
                hogDescriptor.detect(resized, locations, weights, hit, new Size(), new Size(), foundLocations);
                List<double> weightsList = weights.toList();
                List<Point> locationsList = locations.toList();
                for (int i = 0; i < weightsList.Count; i++)
                {
                    if (weightsList[i] > maxWeight)
                    {
                        maxWeight = weightsList[i];
                        Point p = locationsList[i];
                        // Mapping back, a hit at x 100 at scale 1.05 becomes 105, and a 64-wide
                        // window becomes Convert.ToInt32(67.2), which is 67.
                        int x = Convert.ToInt32(p.x * currScale);
                        int y = Convert.ToInt32(p.y * currScale);
                        int w = Convert.ToInt32(initWinWidth * currScale);
                        int h = Convert.ToInt32(initWinHeight * currScale);

                        rect = new Rect(x, y, w, h);
                    }

                }
                locations.Dispose();
                weights.Dispose();
                foundLocations.Dispose();
                resized.Dispose();

                locations = new MatOfPoint();
                foundLocations = new MatOfPoint();
                weights = new MatOfDouble();
                resized = new Mat();

                currScale *= scaleCoef;
                Size newSize = new Size(Convert.ToInt32(Convert.ToDouble(mat.width()) / currScale), Convert.ToInt32(Convert.ToDouble(mat.height()) / currScale));
                // Each level is resized from the original mat rather than from the previous level,
                // so interpolation error does not build up.
                Imgproc.resize(mat, resized, newSize, 0, 0, Imgproc.INTER_CUBIC);
            }
            locations.Dispose();
            weights.Dispose();
            foundLocations.Dispose();
            resized.Dispose();

            // Scale is recomputed from the rounded width, so a 67-wide rectangle from a 64-wide
            // window gives 1.046875 rather than 1.05.
            return maxWeight < 0 ? null : new HogResult {Rect = rect, Weight = maxWeight, Scale = Convert.ToDouble(rect.width) / initWinWidth};
        }
    }

    public class HogResult
    {
        public Rect Rect;
        public double Weight;
        public double Scale;
    }
}
